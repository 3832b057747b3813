/*
 * Static lookup tables that turn a map square number into the number used by each kind of square:
 * country, frame, challenge, score, word or bad. Each lookup writes its result into a static field
 * and returns it. Only countryNo has a fallback (-1). The others return whatever value their field
 * already holds when the square is not listed.
 */
using UnityEngine;

public class MapConverter : MonoBehaviour {
	
	/// <summary>
	/// These fields outlive each call, so a lookup without an else branch returns the value from an
	/// earlier matching call, or 0 if there has been none.
	/// </summary>
	static int _countryNo;
	static int _frameNo;
	static int _challengeNo;
	static int _wordNo;
	static int _badNo;
	
	void Start () {
	
	}
	
/// <summary>
/// Covers 20 squares and maps them to 1–20; for example, 35 gives 1, 2 gives 3, and an unlisted
/// square such as 4 gives -1.
/// </summary>
public static int countryNo(int mapNo){
	if(mapNo==1){
		_countryNo= 2;
	}else if(mapNo==2){
		_countryNo= 3;
	}else if(mapNo==3){
		_countryNo= 4;
	}else if(mapNo==5){
		_countryNo= 5;
	}else if(mapNo==6){
		_countryNo= 6;
	}else if(mapNo==10){
		_countryNo= 7;
	}else if(mapNo==11){
		_countryNo= 8;
	}else if(mapNo==14){
		_countryNo= 9;
	}else if(mapNo==15){
		_countryNo= 10;
	}else if(mapNo==18){
		_countryNo= 11;
	}else if(mapNo==21){
		_countryNo= 12;
	}else if(mapNo==22){
		_countryNo= 13;
	}else if(mapNo==25){
		_countryNo= 14;
	}else if(mapNo==26){
		_countryNo= 15;
	}else if(mapNo==27){
		_countryNo= 16;
	}else if(mapNo==29){
		_countryNo= 17;
	}else if(mapNo==31){
		_countryNo= 18;
	}else if(mapNo==32){
		_countryNo= 19;
	}else if(mapNo==33){
		_countryNo= 20;
	}else if(mapNo==35){
		_countryNo= 1;
	}else{
		_countryNo=-1;
	}
	
	return _countryNo;
}

/// <summary>
/// For every listed square except 1, the result equals countryNo of the same square; for example, 3
/// gives 4 in both.
/// </summary>
public static int frameNo(int mapNo){
	if(mapNo==1){
		_frameNo=1;
	}else if(mapNo==3){
		_frameNo=4;
	}else if(mapNo==10){
		_frameNo=7;
	}else if(mapNo==15){
		_frameNo=10;
	}else if(mapNo==22){
		_frameNo=13;
	}else if(mapNo==25){
		_frameNo=14;
	}else if(mapNo==26){
		_frameNo=15;
	}else if(mapNo==27){
		_frameNo=16;
	}else if(mapNo==29){
		_frameNo=17;
	}else if(mapNo==33){
		_frameNo=20;
	}
	
	return _frameNo;
}
	
public static int challengeNo(int mapNo){
	if(mapNo==2){
		_challengeNo=3;
	}else if(mapNo==6){
		_challengeNo=6;
	}else if(mapNo==11){
		_challengeNo=8;
	}else if(mapNo==18){
		_challengeNo=11;
	}else if(mapNo==32){
		_challengeNo=18;
	}
	
	return _challengeNo;
}
	
	/// <summary>
	/// Writes the same field as challengeNo, so scoreNo(2) followed by challengeNo(5) returns 1.
	/// </summary>
	public static int scoreNo(int mapNo){
	if(mapNo==2){
		_challengeNo=1;
	}else if(mapNo==6){
		_challengeNo=2;
	}else if(mapNo==11){
		_challengeNo=3;
	}else if(mapNo==18){
		_challengeNo=5;
	}else if(mapNo==32){
		_challengeNo=6;
	}
	
	return _challengeNo;
}
	
	
public static int wordNo(int mapNo){
	if(mapNo==5){
		_wordNo=5;
	}else if(mapNo==14){
		_wordNo=9;
	}else if(mapNo==21){
		_wordNo=12;
	}
	
	return _wordNo;
}
	
/// <summary>
/// None of these squares appear in countryNo, which returns -1 for them; squares 17 and 28 share
/// the value 1.
/// </summary>
public static int badNo(int mapNo){
	if(mapNo==9){
		_badNo=2;
	}else if(mapNo==12){
		_badNo=6;
	}else if(mapNo==17||mapNo==28){
		_badNo=1;
	}else if(mapNo==19){
		_badNo=3;
	}else if(mapNo==24){
		_badNo=4;
	}else if(mapNo==30){
		_badNo=5;
	}
	
	return _badNo;
}
	
	
	// Update is called once per frame
	void Update () {
	}
}
