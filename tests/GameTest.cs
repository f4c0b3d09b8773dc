global using UnityEngine;
global using Xunit;
global using static Scenes;
global using static UnityEngine.Engine;

// The engine's state is static: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine; Scenes (the example's) builds the objects as a scene would
public abstract class GameTest
{
	protected GameTest() { Reset(); }

	// Loads a level of the build list (the title, level 1, then levels holding only a Transition):
	// its scene is built, not started
	protected static void Load(int level, int levelCount = 3)
	{
		Engine.levels.Clear();
		Engine.levels.Add(("Title", Title));
		Engine.levels.Add(("Stage_01", Level1));
		while(Engine.levels.Count < levelCount)
			Engine.levels.Add(("Stage_0" + Engine.levels.Count, () => Add<GUITexture>("Transition", "Transition").gameObject.AddComponent<Transition>()));
		Application.LoadLevel(level);
		Frame();
	}

	protected static T Find<T>(string tag) where T : Component { return GameObject.FindGameObjectWithTag(tag).GetComponent<T>(); }

	// A copy of level 1's solid (0) or liquid (1) viscosium prefab
	protected static GameObject Spawn(int prefab, Vector3 position)
	{
		return (GameObject)Object.Instantiate(Find<PlayerDebugger>("Player").spawnableObjects[prefab], position, Quaternion.identity);
	}

	protected static EnergySurface Surface(State state)
	{
		EnergySurface es = Add<Renderer>("Energy Surface", "e_surface").gameObject.AddComponent<EnergySurface>();
		es.renderer.materials = new[] { new Material(), new Material() };
		es.gameObject.AddComponent<Animation>();
		es.gameObject.AddComponent<Collider>();
		es.state = state;
		return es;
	}

	// A crane in its drop tube, high over level 1's floor
	protected static Crane Crane()
	{
		GameObject tube = Make("Drop Tube");
		tube.AddComponent<Animator>();
		Crane crane = Add<Animator>("Crane", "Crane", tube.transform).gameObject.AddComponent<Crane>();
		crane.gameObject.AddComponent<AudioSource>();
		crane.mount = crane.transform;
		crane.spawn = crane.head = Make("Head", "Untagged", crane.transform).transform;
		crane.spring = crane.gameObject.AddComponent<SpringJoint>();
		crane.spring.connectedBody = crane.head.gameObject.AddComponent<Rigidbody>();
		crane.SolidViscosium = Find<PlayerDebugger>("Player").spawnableObjects[0];
		crane.sounds = new[] { new AudioClip(), new AudioClip() };
		crane.ignoreLayers = ~0;
		crane.activateOnAwake = false;
		tube.transform.position = new Vector3(5, 10, -5);
		return crane;
	}

	protected static System.IO.StringWriter Log()
	{
		var log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		return log;
	}
}
