/*
 * Shows the world map overlay with both players' markers. Start caches the square markers
 * WorldMap/Pos0 to Pos33 and hides the background. setVisible toggles the map, the markers and the
 * background, and when showing them places each player on its square.
 */
using UnityEngine;

public class WorldMap : MonoBehaviour {
	
	private GameObject[] pos = new GameObject[ 35 ];
	
	public GameObject map,nameField,p1,p2,bg;

	// Use this for initialization
	void Start () {
		for (int i=0;i<34;i++){
			pos[i] = GameObject.Find("WorldMap/Pos"+i.ToString());
		}
		
		bg.active =false;
	}
	
	void setVisible( bool b ){
		Debug.Log("setVid");
		map.active = b;
		p1.active = b;
		p2.active = b;
		bg.active = b;
		
		if( b ){
			// The map levels are used directly as array indices, so they must be in 0–33 to reach
			// a found marker.
			p1.transform.position = pos[common.player1_mapLevel].transform.position;
			p2.transform.position = pos[common.player2_mapLevel].transform.position;
			// When both players share a square, they are shifted one unit left and right of it so
			// both remain visible.
			if( common.player1_mapLevel == common.player2_mapLevel ){
				Vector3 pos1 = p1.transform.position;
				Vector3 pos2 = p1.transform.position;
				
				pos1.x --;
				pos2.x ++;
				p1.transform.position = pos1;
				p2.transform.position = pos2;
			}	
		}	
	}

	// Update is called once per frame
	void Update () {
		
	}
}
