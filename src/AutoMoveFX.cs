/*
 * Moves its object every frame by moveDirection times speed times frame time, so a longer
 * moveDirection also moves it faster.
 */
using UnityEngine;

public class AutoMoveFX : MonoBehaviour {
	public Vector3 moveDirection;
	public float speed;

	private Transform m_trans;

	void Start () {
		m_trans = transform;
	}
	void Update () {
        var movement = moveDirection*speed*Time.deltaTime;
        m_trans.position += movement;
	}
}
