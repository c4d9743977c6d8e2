/*
 * Holds an activation flag, health, bullet count and sprite reference; its Start and Update do
 * nothing.
 */
using UnityEngine;

public class CapitalScript : MonoBehaviour {
	public bool isActive = false;
	public GameObject sprite;
	private Animator spriteAnimator;
	public int heath = 10;
	public int numberBullet;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}
}
