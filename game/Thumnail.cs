/*
 * A reduced player figure with only a cap and a face. Start and setUniform both look up the Cap
 * and Face children, so setFace and setVisible work after either one has run.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Thumnail : MonoBehaviour {
	
	///ステップストラクチャ
	public struct TargetObject
	{
		public int no;
		public GameObject g;
	}
	///各プレイヤーの位置
	public float posX, posY;
	private GameObject cap, face, plane;
	

	// Use this for initialization
	void Start () {
		cap=transform.Find("Cap").gameObject;
		face=transform.Find("Face").gameObject;
	}
	
	void loadData(){
	}
	void saveData(){
	}
	
	public void setUniform(int type,int planeNo){
		
		cap=transform.Find("Cap").gameObject;
		face=transform.Find("Face").gameObject;
		
		MovieClipBehaviour mcb=cap.GetComponent<MovieClipBehaviour>();
		// Uses the same frame rule as Player: type 1 shows planeNo, any other type shows
		// planeNo+3.
		mcb.movieClip.gotoAndStop(planeNo+(type==1?0:3));
		
	}
	
	
	void setFace(Texture tex){
		face.renderer.material.mainTexture=tex;
	}
	
	/// <summary>
	/// Shows or hides both parts together.
	/// </summary>
	public void setVisible(bool b){
		cap.active =b;
		face.active =b;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
