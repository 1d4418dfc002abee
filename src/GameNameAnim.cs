/*
 * Sways the object ±6 degrees around Z without stopping, completing one full swing about every
 * 3.14 seconds.
 */
using UnityEngine;

public class GameNameAnim : MonoBehaviour {
	private float _time = 0;
	
	void Update () {
		_time+=Time.deltaTime*2;
		transform.localRotation = Quaternion.Euler(0,0,Mathf.Sin(_time)*6);
	}
}
