/*
 * Turns JSON reply text into string arrays or lists of small structs. Each Read method builds an
 * MJWJSONObject and asks GetField for named fields, passing a callback that writes the value into
 * a slot. Any slot whose callback never runs stays null. Array methods put "result" in slot 0 and
 * "msg" (passed through UTF8String) in slot 1, then fill higher slots from the nested "data"
 * object. The list methods walk an array inside "data" and add one struct per element. Some
 * methods also write the static uid, token and isCanSetUserName fields, and ReadFirstLoadJson also
 * saves values through PlayerPrefsWrapper.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonReader : MonoBehaviour {

	//是否进行首次设置完成（设置用户名、密码等操作）
	public static bool isSetPass = false;

	/// <summary>
	/// Callback handed to GetField for "result" and "msg". Every Read method overwrites it just
	/// before each use, so after any call it holds whichever delegate was assigned last, and
	/// callers should not rely on its value.
	/// </summary>
	private static MJWJSONObject.GetFieldResponse hl;

	/// <summary>
	/// One element of data.items as filled by ReadGetGameInfoItemJson. Every field keeps the raw
	/// JSON string text. isOwn is never assigned by the code here, so it stays null.
	/// </summary>
	public struct Item{		
		public string itemId;
		public string isOwn;
		public string isEquiped;
		public string itemLevel;
	}	

	/// <summary>
	/// One ranked player built by ReadGameRankPlayerJson. rank is the text form of a number, and
	/// isFriend is always the lowercase text "true" or "false".
	/// </summary>
	public struct Player{		
		public string userid;
		public string rank;
		public string username;
		public string score;
		public string avatar;
		public string isFriend;
	}

	/// <summary>
	/// One stage entry built by ReadStageInfoJson. All fields are copied as raw strings, including
	/// stageStar.
	/// </summary>
	public struct Stage{		
		public string stageId;
		public string isClear;
		public string stageStar;
	}

	/// <summary>
	/// One message built by ReadGameMsgMessageJson. username and content pass through UTF8String.
	/// type and status hold either the JSON string or the text form of a JSON number.
	/// </summary>
	public struct Message{		
		public string userid;
		public string username;
		public string avatar;
		public string type;
		public string content;
		public string status;
		public string datetime;
	}

	/// <summary>
	/// Player entry built by ReadBeyondPlayerJson. IsFemale is an int mapped from the JSON "sex"
	/// string, not a copy of it, and it stays 0 for any unmatched value.
	/// </summary>
	public struct BeyondPlayer{	
		public string userid;
		public string username;
		public string score;
		public string avatar;
		public int IsFemale;
		public string isFriend;
	}

	/// <summary>
	/// Shared session values. Both ReadFirstLoadJson and ReadLoginJson overwrite uid and token
	/// whenever those fields are present, so they keep whichever reply was parsed last.
	/// </summary>
	public static string uid = string.Empty;
	public static string token=string.Empty;
	/// <summary>
	/// Updated only by ReadGetUserInfoJson from the "isCanModifyUsername" boolean. Until that runs
	/// it stays true.
	/// </summary>
	public static bool isCanSetUserName = true;

	/// <summary>
	/// Returns five slots: result, msg, data.url, data.version and data.download. The data block is
	/// read only after "result" has been stored, which is why the two top-level GetField calls come
	/// first.
	/// </summary>
	public static string[] ReadBasic(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[5];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {
						Debug.Log(KeyWord.str);
						result = KeyWord.str;
						AllReturns[0] = result;
					};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
			Debug.Log (msg);
		};
		obj.GetField("msg",hl);
		// Slots 2 to 4 are filled only when the result text equals "10000" exactly. Any other
		// value, or a missing result, returns them as null.
		if(AllReturns[0] == "10000"){
			obj.GetField("data", delegate(MJWJSONObject KeyWord) {
				KeyWord.GetField("url", delegate(MJWJSONObject dataWord) {
					string str = string.Empty;
					if (dataWord.str != string.Empty) {
						str = dataWord.str;
						// Undoes escaped separators. First each backslash-slash pair becomes "/",
						// then each double backslash becomes "/", so "a\/b\\c" ends as "a/b/c". An
						// empty string skips both replacements and stores empty.
						str = str.Replace("\\/", "/");
						str = str.Replace("\\\\", "/");
					}
					AllReturns [2] = str;
				});
				KeyWord.GetField("version", delegate(MJWJSONObject dataWord) {
					// version is read through the numeric member n, not str, and stored as that
					// number's ToString text.
					Debug.Log(dataWord.n);
					AllReturns[3] = dataWord.n.ToString();
				});
				KeyWord.GetField("download", delegate(MJWJSONObject dataWord) {
					string str = string.Empty;
					if (dataWord.str != string.Empty) {
						str = dataWord.str;
						str = str.Replace("\\/", "/");
						str = str.Replace("\\\\", "/");
					}
					AllReturns [4] = str;
				});
			});
		}
		return AllReturns;
	}

	/// <summary>
	/// Returns four slots: result, msg, data.uid and data.token. Like ReadBasic, it reads data only
	/// when result is "10000". Otherwise it calls Connect.instance.FirstLoadSetUserActive, and that
	/// call also happens when "result" is absent.
	/// </summary>
	public static string[] ReadFirstLoadJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[4];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		if(AllReturns[0] == "10000"){
			obj.GetField("data", delegate(MJWJSONObject KeyWord) {
				KeyWord.GetField("uid", delegate(MJWJSONObject dataWord) {
					// Writes the shared static uid as well as the slot, so other code reading
					// JsonReader.uid sees the new value.
					uid = dataWord.str;
					AllReturns [2] = uid;
				});
				KeyWord.GetField("token", delegate(MJWJSONObject dataWord) {
					token = dataWord.str;
					AllReturns [3] = token;
					//本地上传
					PlayerPrefsWrapper.SetString("uid",uid);
					PlayerPrefsWrapper.SetString("token",token);
					PlayerPrefsWrapper.SetString("HavePlayed","UnityGames");
				});
			});
		}else{
			Connect.instance.FirstLoadSetUserActive();
		}
		return AllReturns;
	}

	/// <summary>
	/// Returns four slots: result, msg, uid and token. Unlike ReadFirstLoadJson it reads data
	/// whatever the result is. It updates the static uid and token but saves nothing through
	/// PlayerPrefsWrapper.
	/// </summary>
	public static string[] ReadLoginJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[4];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("uid", delegate(MJWJSONObject dataWord) {
				uid = dataWord.str;
				AllReturns [2] = uid;
			});
			KeyWord.GetField("token", delegate(MJWJSONObject dataWord) {
				token = dataWord.str;
				AllReturns [3] = token;
			});
		});
		return AllReturns;
	}

	/// <summary>
	/// Status-only reader. Slots 0 and 1 get result and msg, and slots 2 and 3 are never written,
	/// so they are always null.
	/// </summary>
	public static string[] ReadUserCheckJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[4];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		return AllReturns;
	}

	/// <summary>
	/// Same status-only pattern: result and msg in slots 0 and 1, with slots 2 and 3 left null.
	/// </summary>
	public static string[] ReadPassWordChangeJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[4];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
			Debug.Log(msg);
		};
		obj.GetField("msg",hl);
		return AllReturns;
	}

	/// <summary>
	/// Status-only reader. Only slots 0 and 1 of the four can be filled.
	/// </summary>
	public static string[] ReadScurityJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[4];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		return AllReturns;	
	}

	/// <summary>
	/// Status-only reader. Slots 2 and 3 are always returned as null.
	/// </summary>
	public static string[] ReadChangeUserInfoJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[4];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		return AllReturns;
	}

	/// <summary>
	/// Fills only result and msg. The "data" field is looked up with an empty callback, so nothing
	/// inside it reaches the returned array.
	/// </summary>
	public static string[] ReadChangeUserFaceJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[4];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		// The callback body is empty, so finding "data" changes no slot.
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
		});
		return AllReturns;
	}
	
	/// <summary>
	/// Status-only reader with four slots, of which only 0 and 1 are written.
	/// </summary>
	public static string[] ReadAddFriendJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[4];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		return AllReturns;
	}

	/// <summary>
	/// Returns exactly two slots, result and msg, with no spare null slots like the other status
	/// readers.
	/// </summary>
	public static string[] ReadAcceptJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[2];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		return AllReturns;
	}
	
	/// <summary>
	/// Returns twelve slots in this order: result, msg, username, sex, age, constellation, sign,
	/// avatar, isCanModifyUsername, isSetPass, mobile and email. Slots 8 and 9 hold the text of a
	/// bool, "True" or "False", as produced by bool.ToString.
	/// </summary>
	public static string[] ReadGetUserInfoJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[12];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
			Debug.Log(msg);
		};
		obj.GetField("msg",hl);
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("username", delegate(MJWJSONObject dataWord) {
				string username;
				username = dataWord.str;
				// Only username, sign and msg go through UTF8String here. sex, age, constellation,
				// mobile and email are stored as raw str.
				UTF8String cc = new UTF8String(username);
				username = cc.ToString();
				AllReturns[2] = username;
				Debug.Log(username);
			});			
			KeyWord.GetField("sex", delegate(MJWJSONObject dataWord) {
				string sex;
				sex = dataWord.str;
				AllReturns[3] = sex;
				Debug.Log(sex);
			});
			KeyWord.GetField("age", delegate(MJWJSONObject dataWord) {
				string age;
				age = dataWord.str;
				AllReturns[4] = age;
				Debug.Log(age);
			});
			KeyWord.GetField("constellation", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				string constellation = dataWord.str;
				AllReturns[5] = constellation;
			});
			KeyWord.GetField("sign", delegate(MJWJSONObject dataWord) {
				// A null str gives an empty string instead of null, so slot 6 is never null once
				// the "sign" callback runs.
				if(dataWord.str != null){
					UTF8String cc = new UTF8String(dataWord.str);
					string sign = cc.ToString();
					AllReturns[6] = sign;
					Debug.Log(sign);
				}else{
					string sign = string.Empty;
					AllReturns[6] = string.Empty;
					Debug.Log(sign);
				}				
			});		
			KeyWord.GetField("avatar", delegate(MJWJSONObject dataWord) {
				// Both null and empty avatar values end as an empty string in slot 7. Only a
				// non-empty value gets the separator unescaping.
				if(dataWord.str != null){
					string str = string.Empty;
					if (dataWord.str != string.Empty) {
						str = dataWord.str;
						str = str.Replace("\\/", "/");
						str = str.Replace("\\\\", "/");
					}
					AllReturns[7] = str;					
				}else{
					string avatar = string.Empty;
					AllReturns[7] = avatar;
					Debug.Log(avatar);
				}
			});	
			KeyWord.GetField("isCanModifyUsername", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.b);
				string isCanModifyUsername = dataWord.b.ToString();
				// Besides the slot, this sets the static isCanSetUserName that other code reads
				// directly. For example, a JSON false gives the slot "False" and the field false.
				isCanSetUserName = dataWord.b;
				AllReturns[8] = isCanModifyUsername;
			});	
			KeyWord.GetField("isSetPass", delegate(MJWJSONObject dataWord) {
				// The local string with the same name as the static isSetPass field holds only the
				// text form. The static bool field is not assigned by this method.
				string isSetPass = dataWord.b.ToString();
				AllReturns[9] = isSetPass;
			});
			KeyWord.GetField("mobile", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				string mobile = dataWord.str;
				AllReturns[10] = mobile;
			});
			KeyWord.GetField("email", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				// The local is named mobile, but it carries the "email" value into slot 11.
				string mobile = dataWord.str;
				AllReturns[11] = mobile;
			});					
		});
		return AllReturns;
	}

	/// <summary>
	/// Returns seven slots: result, msg, and from data bestScore, worldRank, friendRank, gameCoins
	/// and taskData, all stored as raw str without UTF8String.
	/// </summary>
	public static string[] ReadGetGameInfoJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[7];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("bestScore", delegate(MJWJSONObject dataWord) {
				Debug.Log("otherBest:"+dataWord.str);
				string bestScore = dataWord.str;
				AllReturns[2] = bestScore;
			});
			KeyWord.GetField("worldRank", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				string worldRank = dataWord.str;
				AllReturns[3] = worldRank;
			});
			KeyWord.GetField("friendRank", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				string friendRank = dataWord.str;
				AllReturns[4] = friendRank;
			});			
			KeyWord.GetField("gameCoins", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				string gameCoins = dataWord.str;
				AllReturns[5] = gameCoins;
			});	
			KeyWord.GetField("taskData", delegate(MJWJSONObject dataWord) {
				Debug.Log("taskData:" + dataWord.str);
				string taskData = dataWord.str;
				AllReturns[6] = taskData;
			});	
		});
		return AllReturns;
	}

	/// <summary>
	/// Builds one Item per element of data.items and does not read result or msg. An empty or
	/// missing items array returns an empty list, not null.
	/// </summary>
	public static List<Item> ReadGetGameInfoItemJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		List<Item> GameItemList = new List<Item>();
		if(obj == null){
			return GameItemList;
		}
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("items", delegate(MJWJSONObject itemWord) {
				for(int i=0;i<itemWord.Count;i++){					
					// A new struct each iteration keeps fields from carrying over between
					// elements. Fields missing in an element stay null.
					Item GameItem = new Item();
					itemWord[i].GetField("itemId",delegate(MJWJSONObject dataWord){
						GameItem.itemId = dataWord.str;
					});
					itemWord[i].GetField("isEquiped",delegate(MJWJSONObject dataWord){
						GameItem.isEquiped = dataWord.str;
					});
					itemWord[i].GetField("itemLevel",delegate(MJWJSONObject dataWord){
						GameItem.itemLevel = dataWord.str;
					});
					// Item is a struct, so Add stores a copy of its current field values. The
					// callbacks above must already have run for the list to receive them.
					GameItemList.Add(GameItem);
				}
			});			
		});
		return GameItemList;
	}

	/// <summary>
	/// Returns three slots: result, msg and data.roundId as raw text.
	/// </summary>
	public static string[] ReadGameStartJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[3];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("roundId", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				string roundId = dataWord.str;
				AllReturns[2] = roundId;
			});			
		});
		return AllReturns;
	}

	/// <summary>
	/// Allocates six slots but writes only result and msg, so slots 2 to 5 are always null.
	/// </summary>
	public static string[] ReadGameEndJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[6];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);		
		return AllReturns;
	}

	/// <summary>
	/// Returns result, msg and data.isEnd. isEnd is read as a bool and stored as "True" or "False".
	/// </summary>
	public static string[] ReadGameRankJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[3];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("isEnd", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.b);
				string isEnd = dataWord.b.ToString();
				AllReturns[2] = isEnd;
			});			
		});
		return AllReturns;
	}

	/// <summary>
	/// Builds one Player per element of data.players. result and msg are not read, and an absent
	/// players array yields an empty list.
	/// </summary>
	public static List<Player> ReadGameRankPlayerJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		List<Player> GamePlayers = new List<Player>();
		if(obj == null){
			return GamePlayers;
		}		
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("players", delegate(MJWJSONObject itemWord) {
				Debug.Log("itemWord.Count:"+itemWord.Count);
				for(int i=0;i<itemWord.Count;i++){
					Player PlayerInfo = new Player();
					itemWord[i].GetField("userid", delegate(MJWJSONObject dataWord) {
						PlayerInfo.userid = dataWord.str;
					});
					itemWord[i].GetField("rank", delegate(MJWJSONObject dataWord) {
						// rank is read through the numeric member f and stored as its ToString
						// text, not as the JSON string.
						PlayerInfo.rank = dataWord.f.ToString();
					});
					itemWord[i].GetField("username", delegate(MJWJSONObject dataWord) {
						PlayerInfo.username = dataWord.str;
					});
					itemWord[i].GetField("score", delegate(MJWJSONObject dataWord) {
						Debug.Log(dataWord.str);
						PlayerInfo.score = dataWord.str;
					});
					itemWord[i].GetField("avatar", delegate(MJWJSONObject dataWord) {
						string  avatar = string.Empty;
						// This reader checks IsNullOrEmpty, so a null avatar also becomes an empty
						// string. Non-empty values get the same two-step backslash unescaping as
						// elsewhere.
						if (!string.IsNullOrEmpty(dataWord.str)) {
							avatar = dataWord.str;
							avatar = avatar.Replace("\\/", "/");
							avatar = avatar.Replace("\\\\", "/");
						}
						PlayerInfo.avatar = avatar;
					});
					itemWord[i].GetField("isFriend", delegate(MJWJSONObject dataWord) {
						// Any n other than 0 becomes "true", for example 1 or 2. The result is
						// lowercase, unlike the "True"/"False" produced by bool.ToString in other
						// readers.
						if(dataWord.n == 0){
							PlayerInfo.isFriend = "false";
						}else{
							PlayerInfo.isFriend = "true";
						}
					});
					// Player is a struct, so the list gets a copy holding the values the callbacks
					// have set so far.
					GamePlayers.Add(PlayerInfo);
				}
			});			
		});
		return GamePlayers;
	}

	/// <summary>
	/// Returns five slots: result, msg, data.statusFriend, data.statusTrend and data.isEnd, with
	/// the last stored as "True" or "False".
	/// </summary>
	public static string[] ReadGameMsgJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[5];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("statusFriend", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				string satausFriend = dataWord.str;
				AllReturns[2] = satausFriend;
			});
			KeyWord.GetField("statusTrend", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				string statusTrend = dataWord.str;
				AllReturns[3] = statusTrend;
			});
			KeyWord.GetField("isEnd", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.b);
				string isEnd = dataWord.b.ToString();
				AllReturns[4] = isEnd;
			});		
		});
		return AllReturns;
	}

	/// <summary>
	/// Builds one Message per element of data.messages. An absent array gives an empty list, and
	/// elements missing a field leave that member null.
	/// </summary>
	public static List<Message> ReadGameMsgMessageJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		List<Message> Messages = new List<Message>();
		if(obj == null){
			return Messages;
		}		
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("messages", delegate(MJWJSONObject itemWord) {
				for(int i=0;i<itemWord.Count;i++){
					Message ThisMsg = new Message();
					itemWord[i].GetField("userid", delegate(MJWJSONObject dataWord) {
						Debug.Log(dataWord.str);
						ThisMsg.userid = dataWord.str;
					});
					itemWord[i].GetField("username", delegate(MJWJSONObject dataWord) {
						Debug.Log(dataWord.str);
						UTF8String cc = new UTF8String(dataWord.str);
						ThisMsg.username = cc.ToString();
					});
					itemWord[i].GetField("avatar", delegate(MJWJSONObject dataWord) {
						Debug.Log(dataWord.str);
						string  avatar = string.Empty;
						if (dataWord.str != string.Empty) {
							avatar = dataWord.str;
							avatar = avatar.Replace("\\/", "/");
							avatar = avatar.Replace("\\\\", "/");
						}
						ThisMsg.avatar = avatar;
					});
					itemWord[i].GetField("type", delegate(MJWJSONObject dataWord) {
						// Accepts "type" either as a JSON string, kept as is, or as a number,
						// turned into its ToString text (a number 1 becomes "1"). Any other JSON
						// type leaves the member null.
						switch(dataWord.type){
						case MJWJSONObject.Type.STRING:{
							ThisMsg.type = dataWord.str;
							break;
						}
						case MJWJSONObject.Type.NUMBER:{
							ThisMsg.type = dataWord.f.ToString();
							break;
						}
						}
					});
					itemWord[i].GetField("content", delegate(MJWJSONObject dataWord) {
						Debug.Log(dataWord.str);
						UTF8String cc = new UTF8String(dataWord.str);
						ThisMsg.content = cc.ToString();
					});
					itemWord[i].GetField("status", delegate(MJWJSONObject dataWord) {						
						// Same string-or-number handling as type. For example, a JSON number 0 for
						// status is stored as "0".
						switch(dataWord.type){
						case MJWJSONObject.Type.STRING:{
							ThisMsg.status = dataWord.str;
							break;
						}
						case MJWJSONObject.Type.NUMBER:{
							ThisMsg.status = dataWord.f.ToString();
							break;
						}
						}
					});
					itemWord[i].GetField("datetime", delegate(MJWJSONObject dataWord) {
						Debug.Log(dataWord.str);
						ThisMsg.datetime = dataWord.str;
					});
					// Message is a struct, so the list receives a copy of its fields at this
					// point.
					Messages.Add(ThisMsg);
				}
			});			
		});
		return Messages;
	}

	/// <summary>
	/// Returns five slots: result, msg, data.title, data.content and data.status. Title and content
	/// pass through UTF8String, while status stays raw.
	/// </summary>
	public static string[] ReadMsgContentJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[5];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("title", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				UTF8String cc = new UTF8String(dataWord.str);
				AllReturns[2] = cc.ToString();
			});  
			KeyWord.GetField("content", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				UTF8String cc = new UTF8String(dataWord.str);
				AllReturns[3] = cc.ToString();
			});
			KeyWord.GetField("status", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.str);
				string status = dataWord.str;
				AllReturns[4] = status;
			});			
		});
		return AllReturns;
	}

	/// <summary>
	/// Returns result, msg and data.isEnd as "True" or "False", the same layout as
	/// ReadGameRankJson.
	/// </summary>
	public static string[] ReadMsgGetAwardJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[3];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("isEnd", delegate(MJWJSONObject dataWord) {
				Debug.Log(dataWord.b);
				string isEnd = dataWord.b.ToString();
				AllReturns[2] = isEnd;
			});			
		});
		return AllReturns;
	}

	/// <summary>
	/// Status-only reader with three slots. Slot 2 is never written.
	/// </summary>
	public static string[] ReadMsgSwitchJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[3];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		return AllReturns;
	}

	/// <summary>
	/// Builds one Stage per element of data.stages. The string array declared here is never filled
	/// or returned. stageStar is stored from str even when the JSON value is another type, and only
	/// its type is logged.
	/// </summary>
	public static List<Stage> ReadStageInfoJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[3];
		List<Stage> StageInfo = new List<Stage>();
		if(obj == null){
			return StageInfo;
		}		
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("stages", delegate(MJWJSONObject itemWord) {
				for(int i=0;i<itemWord.Count;i++){
					Stage GameStage = new Stage();
					itemWord[i].GetField("stageId", delegate(MJWJSONObject dataWord) {
						Debug.Log("stageId:"+dataWord.str);
						GameStage.stageId = dataWord.str;
					});
					itemWord[i].GetField("isClear", delegate(MJWJSONObject dataWord) {
						Debug.Log("isClear:"+dataWord.str);
						GameStage.isClear = dataWord.str;
					});
					itemWord[i].GetField("stageStar", delegate(MJWJSONObject dataWord) {
						Debug.Log("stageStar："+dataWord.type);
						GameStage.stageStar = dataWord.str;						
					});
					StageInfo.Add(GameStage);
				}
			});			
		});
		return StageInfo;
	}

	/// <summary>
	/// Status-only reader. Only result and msg are filled, and slot 2 stays null.
	/// </summary>
	public static string[] ReadSubbmitStageJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[3];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		return AllReturns;
	}

	/// <summary>
	/// Returns result and msg only. The player list itself comes from ReadBeyondPlayerJson on the
	/// same text.
	/// </summary>
	public static string[] ReadGetBeyondPlayersJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[3];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		return AllReturns;
	}

	/// <summary>
	/// Builds one BeyondPlayer per element of data.players. It reads the key "uid" into userid,
	/// unlike ReadGameRankPlayerJson, which reads "userid".
	/// </summary>
	public static List<BeyondPlayer> ReadBeyondPlayerJson(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		List<BeyondPlayer> GamePlayers = new List<BeyondPlayer>();
		if(obj == null){
			return GamePlayers;
		}		
		obj.GetField("data", delegate(MJWJSONObject KeyWord) {
			KeyWord.GetField("players", delegate(MJWJSONObject itemWord) {
				for(int i=0;i<itemWord.Count;i++){
					BeyondPlayer PlayerInfo = new BeyondPlayer();
					itemWord[i].GetField("uid", delegate(MJWJSONObject dataWord) {
						Debug.Log("userid:"+dataWord.str);
						PlayerInfo.userid = dataWord.str;
					});	
					itemWord[i].GetField("username", delegate(MJWJSONObject dataWord) {
						UTF8String cc = new UTF8String(dataWord.str);
						PlayerInfo.username = cc.ToString();
					});
					itemWord[i].GetField("sex", delegate(MJWJSONObject dataWord) {
						// Maps the sex text to IsFemale: "0" gives 0, "1" gives 2 and "2" gives 1.
						// Any other text, or a non-string value, leaves the default 0.
						if(dataWord.str == "0"){
							PlayerInfo.IsFemale = 0;
						}
						if(dataWord.str == "1"){
							PlayerInfo.IsFemale = 2;
						}
						if(dataWord.str == "2"){
							PlayerInfo.IsFemale = 1;
						}
					});
					itemWord[i].GetField("avatar", delegate(MJWJSONObject dataWord) {
						string  avatar = string.Empty;
						// This check compares only to string.Empty, so a null str goes through the
						// Replace calls, unlike ReadGameRankPlayerJson, which checks IsNullOrEmpty
						// first.
						if (dataWord.str != string.Empty) {
							avatar = dataWord.str;
							avatar = avatar.Replace("\\/", "/");
							avatar = avatar.Replace("\\\\", "/");
						}
						PlayerInfo.avatar = avatar;
					});
					itemWord[i].GetField("score", delegate(MJWJSONObject dataWord) {
						Debug.Log(dataWord.str);
						PlayerInfo.score = dataWord.str;
					});
					itemWord[i].GetField("isFriend", delegate(MJWJSONObject dataWord) {
						// n equal to 0 gives "false" and any other number gives "true", matching
						// ReadGameRankPlayerJson.
						if(dataWord.n == 0){
							PlayerInfo.isFriend = "false";
						}else{
							PlayerInfo.isFriend = "true";
						}
					});
					GamePlayers.Add(PlayerInfo);
				}
			});			
		});
		return GamePlayers;
	}

	/// <summary>
	/// Status-only reader. Three slots, of which only result and msg are written.
	/// </summary>
	public static string[] ReadPaymentMsgJson(string JsonText){		
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[3];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  msg;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			msg = KeyWord.str;
			UTF8String cc = new UTF8String(msg);
			msg = cc.ToString();
			AllReturns[1] = msg;
		};
		obj.GetField("msg",hl);
		return AllReturns;
	}

	/// <summary>
	/// Returns two slots: result, and the top-level "itemid" key (lowercase, read outside "data")
	/// stored raw without UTF8String. This reader has no msg slot.
	/// </summary>
	public static string[] ReadPaymentResult(string JsonText){
		MJWJSONObject obj = new MJWJSONObject(JsonText);
		string[] AllReturns = new string[2];
		if(obj == null){
			return AllReturns;
		}
		string result;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			result = KeyWord.str;
			AllReturns[0] = result;
		};
		obj.GetField("result",hl);
		string  itemId;
		hl = delegate(MJWJSONObject KeyWord) {			
			Debug.Log(KeyWord.str);
			itemId = KeyWord.str;
			AllReturns[1] = itemId;
		};
		obj.GetField("itemid",hl);
		return AllReturns;
	}
}
