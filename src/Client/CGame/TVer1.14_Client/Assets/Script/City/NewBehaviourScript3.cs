using UnityEngine;

public class NewBehaviourScript3 : MonoBehaviour {

	float startTime;
	Animator animator;
	/// <summary>
	/// The hash is computed once. Play needs a state named "NewAnimation" on the base layer.
	/// </summary>
	int ani = Animator.StringToHash("Base Layer.NewAnimation");
	// Use this for initialization
	void Start () {
		startTime = Time.time + Random.Range(6,10); 
		animator = GetComponent<Animator>();
	}

	void OnApplicationQuit(){
	}

	// Update is called once per frame
	void Update () {
		if(Time.time > startTime){ 
			animator.Play(ani);
			// Later plays come every 5–9 s (the int range excludes 10). The first comes 6–9 s
			// after Start.
			startTime = Time.time + Random.Range(5,10);
		}
	} 
}
