using UnityEngine;

public class TestNavAgent1 : MonoBehaviour {
	/// <summary>
	/// This starts null, so it must be assigned before Start runs.
	/// </summary>
	public NavMeshAgent navAgent = null;
	public Vector3 pos1 = new Vector3 (0f , 0f , 0f) ; 
	public Vector3 pos2 = new Vector3 (0f , 0f , 3.281286f) ;

	private Vector3 currentDest  = Vector3.zero ; 
	// Use this for initialization
	void Start () {
		// The agent is off while the transform moves, then back on at pos1.
		navAgent.enabled = false;
		transform.position = pos1;
		navAgent.enabled = true;

		navAgent.SetDestination (pos1);
		// This keeps the target just sent to the agent.
		currentDest = pos1 ; 
	
	}
	
	// Update is called once per frame
	void Update () {

	}
}
