using UnityEngine;

public class TestNavAgent2 : MonoBehaviour {

	public NavMeshAgent navMeshAgent ; 

	int navMeshLayer;
	NavMeshHit hit = new NavMeshHit ();

	void Awake()
	{
		Debug.Log ("Awake") ; 
	}
	// Use this for initialization
	void Start () {

		// The layer index from this name becomes a single bit below.
		int navMeshLayer1 = NavMesh.GetNavMeshLayerFromName("Default");
		
		// A shifted index gives one bit; for example, index 2 gives 4.
		navMeshLayer = 1 << navMeshLayer1;
		int navMeshLayer2 = NavMesh.GetNavMeshLayerFromName("Jump");
		// OR adds the Jump bit; indices 0 and 2 give mask 5.
		navMeshLayer |= 1 << (navMeshLayer2);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
