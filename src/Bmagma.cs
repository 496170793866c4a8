/*
 * Chooses a magma sprite and rotation from which sides touch other colliders. OnCollisionStay ORs
 * one bit per touched side into dir (1 above, 2 right, 4 below, 8 left). FixedUpdate flips those
 * bits, maps the result to a sprite and a quarter-turn rotation, clears dir and applies the frame.
 */
using UnityEngine;

[System.Serializable]
public class Bmagma : MonoBehaviour
{
	exSprite	exSP;
	exSpriteAnimation	exSA;
	public	int		dir;
	
	public void OnCollisionStay(Collision collision)
	{
		foreach (ContactPoint contact in collision.contacts)
		{
			var	dif = contact.point-transform.position;
			var angle = Vector3.Angle(dif,Vector3.up);
			// An angle to up under 45 degrees means the contact is above and over 135 means below.
			// Only side contacts reach the right-vector test.
			if (angle<45)			dir |= 1;
			else if (angle>135)     dir |= 4;
			else {
				angle = Vector3.Angle(dif,Vector3.right);
				if (angle<45)		dir |= 2;
				else if (angle>135)	dir |= 8;
			}
		}
	}
	public void Start()
	{
		exSP = GetComponent<exSprite>();
		exSA = GetComponent<exSpriteAnimation>();
	}
	public void FixedUpdate()
	{
		var	spname = "BmagmaA";
		if (dir>=16)	print("error over 15");
		// After the flip, set bits mark the free sides. For example, touching only below gives
		// 4^15=11, which selects BmagmaE at 0 degrees. When all four sides touch, no case matches,
		// so BmagmaA is used and the rotation is kept.
		dir ^= 15;
		if (dir==1) 			{	spname="BmagmaB"; transform.rotation=Quaternion.Euler(0,0,0); }
		else if (dir==2) 		{	spname="BmagmaB"; transform.rotation=Quaternion.Euler(0,0,90); }
		else if (dir==4) 		{	spname="BmagmaB"; transform.rotation=Quaternion.Euler(0,0,180); }
		else if (dir==8) 		{	spname="BmagmaB"; transform.rotation=Quaternion.Euler(0,0,270); }
		else if (dir==5) 		{	spname="BmagmaC"; transform.rotation=Quaternion.Euler(0,0,0); }
		else if (dir==10) 		{	spname="BmagmaC"; transform.rotation=Quaternion.Euler(0,0,90); }
		else if (dir==9) 		{	spname="BmagmaD"; transform.rotation=Quaternion.Euler(0,0,0); }
		else if (dir==3) 		{	spname="BmagmaD"; transform.rotation=Quaternion.Euler(0,0,90); }
		else if (dir==6) 		{	spname="BmagmaD"; transform.rotation=Quaternion.Euler(0,0,180); }
		else if (dir==12) 		{	spname="BmagmaD"; transform.rotation=Quaternion.Euler(0,0,270); }
		else if (dir==11) 		{	spname="BmagmaE"; transform.rotation=Quaternion.Euler(0,0,0); }
		else if (dir==7) 		{	spname="BmagmaE"; transform.rotation=Quaternion.Euler(0,0,90); }
		else if (dir==14) 		{	spname="BmagmaE"; transform.rotation=Quaternion.Euler(0,0,180); }
		else if (dir==13) 		{	spname="BmagmaE"; transform.rotation=Quaternion.Euler(0,0,270); }
		else if (dir==15) 		{	spname="BmagmaF"; transform.rotation=Quaternion.Euler(0,0,0); }
		dir = 0;
		exSP.SetSprite(exSP.atlas, exSP.atlas.GetIndexByName(spname+"0"), false);
	}
}
