/*
 * Changes the track colour each time the score passes a milestone, taking the next entry of
 * colorList.
 */
using System;
using UnityEngine;

[Serializable]
public class GameColors : MonoBehaviour
{
	public float nextChangeDistance ;
	public float nextColorPoint ;

	public Color[] colorList ;
	
	public virtual void Start ()
	{
		nextChangeDistance = 10000 ;
		nextColorPoint = 0 ;
		
		Globals.track.SetDefaultColors() ;
	}
	
	public virtual void Update ()
	{
		if (Globals.gameState == State.game && Globals.score > nextChangeDistance )
		{
			nextColorPoint ++ ;
			nextColorPoint = Mathf.Repeat ( nextColorPoint , 200 ) ;
			
			// Milestones run 10000, 25000, 50000 and 100000, then every further 100000. The first
			// crossing uses colorList[1], and the index wraps to 0 after 199. colorList needs an
			// entry for every index reached.
			if ( nextChangeDistance < 25000 ) nextChangeDistance = 25000 ;
			else if ( nextChangeDistance < 50000 ) nextChangeDistance = 50000 ;
			else if ( nextChangeDistance < 100000 ) nextChangeDistance = 100000 ;
			else nextChangeDistance += 100000 ;
			
			Color targetBgColor = colorList[ (int) nextColorPoint ] ;
			
			Globals.track.StartCoroutine ( Globals.track.SetColor ( targetBgColor , 0.9f ) ) ;
		}
	}
}
