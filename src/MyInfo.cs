using UnityEngine;
using UniRx;

public class MyInfo : MonoBehaviour {

    public static MyInfo instance;
	public ReactiveProperty<int> score;

    private void Awake()
    {
        instance = this;
		// Created in Awake so other scripts can subscribe to the score from their Start.
		score = new ReactiveProperty<int>();
    }

    // Use this for initialization
    void Start () {
		
    }

    // Update is called once per frame
    void Update () {
		
    }

    public void updateScore(int score)
    {
		this.score.Value = score;
    }
}
