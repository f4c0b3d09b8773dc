using UnityEngine;

/// <summary>
/// Book easter egg. Attatched to the pile of books, each book a child with a rigidbody.
/// </summary>
public class BookEasterEgg : MonoBehaviour {
	
	public float explosionForce = 500.0f;
	public float explosionRadius = 5.0f;
	
	public void BlowUpBooks()
	{
		for(int i = 0; i < transform.childCount; i++)
		{
			Rigidbody book = transform.GetChild(i).rigidbody;
			if(book != null)
			{
				book.isKinematic = false;
				book.useGravity = true;
				book.AddExplosionForce(explosionForce, transform.position, explosionRadius);
			}
		}
	}
}
