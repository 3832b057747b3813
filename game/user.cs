/*
 * Stores player profiles in PlayerPrefs and builds user objects from them. Each field is saved
 * under a key made of a fixed prefix plus the user number. A country list is saved as one int key
 * per index, so a profile is read field by field. gameUserList holds the numbers of the two users
 * in the current game; getUser1 and getUser2 read its entries 0 and 1, and they create two test
 * profiles if no list was set. addCountry marks a country, writes the whole list back and then
 * calls PlayerPrefs.Save.
 */
using UnityEngine;
using System.IO;

public class user
{
    public int no;
    public string username = string.Empty;

    public int type;
    
    public int plane;

    public string image = string.Empty;

    public int[] countryList;
    public static bool newUser;

    public static string KEY_USER_NAME = "username";
    public static string KEY_USER_TYPE = "usertype";
    public static string KEY_USER_PLANE = "userplane";
    public static string KEY_USER_IMAGE = "userimage";
    public static string KEY_USER_COUNTRY = "usercountry";

    public static int editUserNo = 1;
    public Texture2D getTexture()
    {
    	// A non-empty image path loads that file from disk. Otherwise a built-in face is chosen by
    	// type; for example, type 2 loads "default/face2".
    	if(image!=string.Empty)return getTexture(image);
        return Resources.Load("default/face" + type) as Texture2D;
    }
    public void addCountry(int n)
    {
    	Debug.Log("user:addCountry:"+n);
    	
        // n must be a valid index into countryList. The whole list is written back, not just entry
        // n.
        countryList[n] = 1;
        saveUserCountry(no,countryList);
        save();
    }

    public static int[] gameUserList;

    public static void setGameUser(int[] list){
    	// Copies the array, so later changes to the caller's array do not change the game's user
    	// list.
    	gameUserList = (int[])list.Clone();
    }

    public static user getUser1()
    {
        if (gameUserList == null) createTestUser();
        user u = new user();
        u.no = gameUserList[0];
        u.username = getUserName(gameUserList[0]);
        u.image = getUserImage(gameUserList[0]);
        u.type = getUserType(gameUserList[0]);
        u.plane = getUserPlane(gameUserList[0]);
        u.countryList = getUserCountry(gameUserList[0]);
        return u;
    }
    public static user getUser2()
    {
        if (gameUserList == null) createTestUser();
        user u = new user();
        u.no = gameUserList[1];
        u.username = getUserName(gameUserList[1]);
        u.image = getUserImage(gameUserList[1]);
        u.type = getUserType(gameUserList[1]);
        u.plane = getUserPlane(gameUserList[1]);
        u.countryList = getUserCountry(gameUserList[1]);
        return u;
    }
    private static void createTestUser()
    {
        gameUserList = new int[2];
        gameUserList[0] = 1;
        gameUserList[1] = 2;

        // Overwrites any saved profiles 1 and 2 but does not call PlayerPrefs.Save, so the values
        // stay in memory until something else saves.
        saveUserName(1, "なまえ1");
        saveUserType(1, 1);
        saveUserPlane(1, 1);
        saveUserImage(1, string.Empty);
        saveUserCountry(1, new int[common.COUNTRY_NUM]);

        saveUserName(2, "なまえ2");
        saveUserType(2, 2);
        saveUserPlane(2, 2);
        saveUserImage(2, string.Empty);
        saveUserCountry(2, new int[common.COUNTRY_NUM]);
    }

    public static void saveUserName(int no,string name){
        PlayerPrefs.SetString(KEY_USER_NAME + no, name);
    }

    public static string getUserName(int no){
        // A user with no saved name gets an empty string, because that is what
        // PlayerPrefs.GetString returns for a missing key.
        return PlayerPrefs.GetString(KEY_USER_NAME + no);
    }

    public static void saveUserType(int no, int type){
        PlayerPrefs.SetInt(KEY_USER_TYPE + no, type);
    }

    public static int getUserType(int no){
        return PlayerPrefs.GetInt(KEY_USER_TYPE + no);
    }

    public static void saveUserPlane(int no, int type){
        PlayerPrefs.SetInt(KEY_USER_PLANE + no, type);
    }

    public static int getUserPlane(int no){
        return PlayerPrefs.GetInt(KEY_USER_PLANE + no);
    }

    public static void saveUserImage(int no, string image){
        PlayerPrefs.SetString(KEY_USER_IMAGE + no, image);
    }

    public static string getUserImage(int no){
        return PlayerPrefs.GetString(KEY_USER_IMAGE + no);
    }


    public static void saveUserCountry(int no, int[] list)
    {
    	for(int i=0;i<list.Length;i++){
    		// Key example: user 3, country 5 gives "usercountry3_5". Only list.Length keys are
    		// written.
    		PlayerPrefs.SetInt(KEY_USER_COUNTRY+no+"_"+i,list[i]);
    	}
    }

    public static int[] getUserCountry(int no)
    {
    	int[] list = new int[common.COUNTRY_NUM];
    	for(int i=0;i<list.Length;i++){
    		// Countries with no saved key read as 0, because PlayerPrefs.GetInt returns 0 for a
    		// missing key.
    		list[i] = PlayerPrefs.GetInt(KEY_USER_COUNTRY+no+"_"+i);
    	}
       return list;
    }

    public static void deleteUser(int no){
        saveUserName(no,string.Empty);
        saveUserImage(no, string.Empty);
        saveUserType(no, 0);
        saveUserCountry(no, new int[common.COUNTRY_NUM]);
    }

    public static void save()
    {
        PlayerPrefs.Save();
    }

    public static Texture2D getTexture(string path)
    {
        if (path != string.Empty)
        {
            // The size passed here does not matter: LoadImage resizes the texture to the
            // dimensions of the decoded image.
            Texture2D t = new Texture2D(0, 0);
            t.LoadImage(LoadBytes(path));
            return t;
        }
        // Fallback for an empty path; this is a different resource from the type-based face used
        // by the instance getTexture.
        return Resources.Load("face") as Texture2D;
    }

    private static byte[] LoadBytes(string path)
    {
        FileStream fis = new FileStream(path, FileMode.Open);
        BinaryReader br = new BinaryReader(fis);
        // Reads the whole file in one call. Closing the reader also closes the FileStream under
        // it.
        byte[] bytes = br.ReadBytes((int)br.BaseStream.Length);
        br.Close();
        return bytes;
    }

}
