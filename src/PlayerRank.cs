/*
 * A single ranking row. InitContent fills in the name, rank and distance, hides the add-friend
 * button for friends, and loads the avatar through GetFace. GetFace shares downloaded textures
 * through the RankingSets.Pic cache keyed by URL, and for friend rows in scene index 2 it copies
 * the texture into HighscoresStorage.FriendsScores at rank minus one.
 */
using UnityEngine;
using System.Collections;

public class PlayerRank : MonoBehaviour
{
    public UILabel Meters;
    public UILabel Name;
    public UILabel Num;
    public UITexture Face;
    public UIButton AddFriend;
    public UISprite FakeFace;
    public string Uid;
    public string FaceUrl;
    /// <summary>
    /// GetFace copies the avatar into FriendsScores only when ContentType is 0.
    /// </summary>
    public int ContentType;//0:friendmodel 1:worldmodel

    public Texture2D ThisFace;
    public string RealName;
    public void Awake()
    {
        // Enables a hidden face only when the row's world y lies inside a fixed band. It loads the
        // avatar only while the placeholder is showing and a URL is set.
        if (Face.enabled == false)
        {
            if (transform.position.y > -0.5200465f)
            {
                if (transform.position.y < 0.4824f)
                {
                    Face.enabled = true;
                    if (FakeFace.enabled && (FaceUrl != string.Empty))
                    {
                        StartCoroutine(GetFace(FaceUrl));
                    }
                }
            }
        }
    }

    public void InitContent(string uid, string meters, string name, string num, string face, bool isFriend, int CType)
    {
        FaceUrl = face;
        Meters.text = meters;
        byte[] BytesOfName = System.Text.Encoding.Default.GetBytes(name);
        // Names of at most 8 bytes, or at most 5 characters, are shown whole.
        if (BytesOfName.Length <= 8 || name.Length <= 5)
        {
            Name.text = name;
        }
        else
        {
            // Otherwise both an 8-byte cut and a 5-character cut are built, and the one with fewer
            // bytes gets "...". With a single-byte Encoding.Default, "abcdefghij" gives "abcdefgh"
            // (8 bytes) and "abcde" (5 bytes), so the label reads "abcde...".
            string name1 = System.Text.Encoding.Default.GetString(BytesOfName, 0, 8);
            string name2 = name.Substring(0, 5);
            if (System.Text.Encoding.Default.GetBytes(name1).Length < System.Text.Encoding.Default.GetBytes(name2).Length)
            {
                Name.text = name2 + "...";
            }
            else
            {
                Name.text = name1 + "...";
            }

        }
        RealName = name;
        // The player's own row gets a tinted rank number.
        if (name == UserInfoPanel.instance.UserName.text)
        {
            Num.color = new Color(0.56f, 0.8196f, 0.93333f, 1.0f);
        }

        // Longer ranks are drawn smaller: 100–999 at 0.44, 1000–9999 at 0.38, 10000–99999 at 0.33.
        // Other values keep their scale. A non-numeric num makes int.Parse throw.
        if (int.Parse(num) >= 100 && int.Parse(num) < 1000)
        {
            Num.transform.localScale = new Vector3(0.44f, 0.44f, 0.44f);
        }
        if (int.Parse(num) >= 1000 && int.Parse(num) < 10000)
        {
            Num.transform.localScale = new Vector3(0.38f, 0.38f, 0.38f);
        }
        if (int.Parse(num) >= 10000 && int.Parse(num) < 100000)
        {
            Num.transform.localScale = new Vector3(0.33f, 0.33f, 0.33f);
        }

        Num.text = num;
        Uid = uid;
        ContentType = CType;
        // The button's target is set before the friend check, which may destroy the button.
        AddFriend.GetComponent<UIButtonMessage>().target = gameObject;
        if (isFriend)
        {
            // Friends do not need the button, so it is removed entirely.
            Destroy(AddFriend.gameObject);
        }
        StartCoroutine(GetFace(FaceUrl));
    }

    public void OpenUserInfo()
    {
		Debug.Log("OpenUserInfo");
        MainmenuMethods.instance.RemoveMainMenu();
        SecondMenuMehods.instance.OpenOtherUser(Uid);
        Connect.instance.GetUserInfoOfOthers(Uid);
    }

    public void OpenAddFriend()
    {
        // The shared IsAddFriend flag allows only one add request at a time, and the button is
        // then disabled for this row.
        if (!Connect.instance.IsAddFriend)
        {
            Connect.instance.IsAddFriend = true;

            Connect.instance.AddFriend(RealName, 1);
            AddFriend.enabled = false;
            AddFriend.collider.enabled = false;
            AddFriend.UpdateColor(false, true);
        }

    }

    public IEnumerator GetFace(string Url)
    {
        // A cache hit is used at once. A miss downloads the texture first.
        if (!RankingSets.instance.Pic.ContainsKey(Url))
        {
            WWW www = new WWW(Url);
            yield return www;
            if (www.isDone)
            {
                ThisFace = www.texture;
                Face.mainTexture = ThisFace;
                FakeFace.enabled = false;
                // Checked again after the download, because another row with the same URL may have
                // filled the cache meanwhile.
                if (!RankingSets.instance.Pic.ContainsKey(Url))
                {
                    RankingSets.instance.Pic.Add(Url, ThisFace);
                }

                if ((Application.loadedLevel == 2) && ContentType == 0 && !HighscoresStorage.isUnload)
                {
                    // The rank text is one based, so rank "3" writes FriendsScores[2].
                    HighscoresStorage.FriendsScores[int.Parse(Num.text) - 1].Avatar = www.texture;
                }
            }
        }
        else
        {
            ThisFace = RankingSets.instance.Pic[Url];
            Face.mainTexture = ThisFace;
            FakeFace.enabled = false;
            if ((Application.loadedLevel == 2) && ContentType == 0 && !HighscoresStorage.isUnload)
            {
                // Same index rule as the download path.
                HighscoresStorage.FriendsScores[int.Parse(Num.text) - 1].Avatar = ThisFace;
            }
            yield return null;
        }
    }
}
