/*
 * Every 2 to 4 seconds, snaps the object to a 10-degree tilt in a random direction and eases it
 * back upright over one second.
 */
using UnityEngine;

public class Drigalo : MonoBehaviour {
	private float drigTime=0;

	void Start () {
	
	}
	
	void Update () {
		// The timer starts at zero, so the first wobble fires on the first frame.
		drigTime-=Time.deltaTime;
		if (drigTime<=0)
		{
			drigTime = Random.Range(2.0f, 4f);
			if (Random.value>.5f)
			{
				transform.localRotation=Quaternion.Euler(0,0,10);
			}
			else
			{
				transform.localRotation=Quaternion.Euler(0,0,-10);
			}
			Holoville.HOTween.HOTween.To(transform, 1.0f, new Holoville.HOTween.TweenParms().Prop("localRotation", Quaternion.Euler(0,0,0)).Ease(Holoville.HOTween.EaseType.EaseOutQuart));
		}
	}
}
