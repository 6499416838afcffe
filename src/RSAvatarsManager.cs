/*
 * Shows a strip of up to three friends' leaderboard avatars around the player's own place, sliding
 * in from the left edge of the screen. Show reads HighscoresStorage.FriendsScores, finds the
 * player's index with a binary search on their record and hands a three-entry window to the
 * RSAvatar components. Each entry gets a marker type from comparing the player's index with the
 * one stored by SaveCurrentPos. Hide plays the slide-out, and InterpolationEnd turns the avatars
 * and switcher sprites off once that slide-out ends. The saved index is kept in player prefs under
 * LAST_POS_NAME.
 */
using UnityEngine;

public class RSAvatarsManager : MonoBehaviour, IInterpolationListener
{
    public static RSAvatarsManager Instance { get; private set; }
    public static int CurrentPos { get; private set; }

    private const string LAST_POS_NAME = "LastLBPos";
    /// <summary>
    /// Returns -1 when nothing has been saved, and ShowAvatars then marks the player's entry as
    /// More.
    /// </summary>
    public static int LastSavedPos
    {
        get
        {
            return PlayerPrefsWrapper.GetInt(LAST_POS_NAME, -1);
        }
        set
        {
            PlayerPrefsWrapper.SetInt(LAST_POS_NAME, value);
        }
    }

    [SerializeField]
    private RSAvatar[] avatars;
    [SerializeField]
    private exSprite switcher;
    private exSpriteBase[] childs;

    private int lastPos;

    private Interpolator interpolator;
    private Interpolator interpolatorSwitcher;

    private Vector3 startPosition;

    public void Show()
    {
        HighscoreInfo[] highscores = HighscoresStorage.FriendsScores;
        // Если результатов меньше двух - показываем фейсбучную иконку и больше ничего
        if (highscores == null || highscores.Length < 2)
        {
            // With fewer than two scores only the fallback icon is shown, placed 0.7 units left of
            // the screen edge instead of 1.5 units right of it.
            UpdateStartPosition(-0.7f);
            ShowEmpty();
            return;
        }

        UpdateStartPosition(1.5f);

        lastPos = LastSavedPos;

        CurrentPos = SelfIndexBinarySearch();
        // A record that is not found is placed last, and lastPos is set to match so no change
        // marker is shown.
        if (CurrentPos == -1)
        {
            CurrentPos = highscores.Length - 1;
            lastPos = highscores.Length - 1;
        }

        // Window example with 10 scores: index 0 shows 0 to 2, index 9 shows 7 to 9, index 5 shows
        // 4 to 6. With 2 or 3 scores every entry is shown.
        if (highscores.Length > 3)
        {
            // Если наша позиция первая - просто начинаем первой и выводим следующие две
            if (CurrentPos == 0)
            {
                ShowAvatars(0);
            }
            // Если последняя - выводим последние три
            else if (CurrentPos == highscores.Length - 1)
            {
                ShowAvatars(highscores.Length - 3);
            }
            // В остальных случаях выводим нашу позицию - 1 и последующие две
            else
            {
                ShowAvatars(CurrentPos - 1);
            }
        }
        // Если меньше - выводим всех по очереди
        else
        {
            if (highscores.Length < 2)
            {
                ShowEmpty();
                return;
            }

            // count is the number of scores here, 2 or 3, so avatars must hold at least three
            // RSAvatar references.
            ShowAvatars(0, highscores.Length);
        }

        if (switcher != null && childs != null)
        {
            foreach (var Child in childs)
            {
                Child.enabled = true;
                Child.renderer.enabled = true;
            }
        }

        // Skipped while the slide is still playing, so a repeated Show does not restart it midway.
        if (interpolator != null && !interpolator.isPlaying)
        {
            interpolator.SetState(InterpolationState.ShowUp);
            interpolator.Play();
        }
    }

    public void Hide()
    {
        // The switcher plays its ShowUp state while the strip plays Hide; their sprites are turned
        // off later in InterpolationEnd.
        if (interpolatorSwitcher != null)
        {
            interpolatorSwitcher.SetState(InterpolationState.ShowUp);
            interpolatorSwitcher.Play();
        }

        if (interpolator != null)
        {
            interpolator.SetState(InterpolationState.Hide);
            interpolator.Play();
        }
    }

    public void SaveCurrentPos()
    {
        CurrentPos = SelfIndexBinarySearch();
        Debug.Log("save last pos, curPos = " + CurrentPos);
        // Kept in player prefs so the next Show can mark a change of index; stores -1 when the
        // record is not found.
        LastSavedPos = CurrentPos;
    }

    private void ShowEmpty()
    {
        foreach (var avatar in avatars)
            avatar.Hide();

        if (switcher != null && childs != null)
        {
            foreach (var Child in childs)
            {
                Child.enabled = true;
                Child.renderer.enabled = true;
            }
        }

        if (interpolator != null && !interpolator.isPlaying)
        {
            interpolator.SetState(InterpolationState.ShowUp);
            interpolator.Play();
        }

        if (interpolatorSwitcher != null && !interpolatorSwitcher.isPlaying)
        {
            interpolatorSwitcher.SetState(InterpolationState.ShowUp);
            interpolatorSwitcher.Play();
        }
    }

    private void ShowAvatars(int startPos, int count = 3)
    {
        HighscoreInfo[] highscores = HighscoresStorage.FriendsScores;
        int i = startPos;
        int j = 0;
        // i walks score indices from startPos and j the avatar slots from 0; each avatar is given
        // place i + 1.
        while (i < startPos + count)
        {
            Debug.Log(
                "New pos marker = " +
                (i != CurrentPos || CurrentPos == lastPos ? DifType.NoDif :
                    CurrentPos < lastPos ? DifType.Less : DifType.More));

            // Only the player's own entry gets a marker: Less when its index dropped since the
            // save (e.g. lastPos 6 to CurrentPos 4), More when it rose, NoDif when unchanged.
            avatars[j].ShowRecord(highscores[i].Avatar, i + 1,
                i != CurrentPos || CurrentPos == lastPos ? DifType.NoDif :
                    CurrentPos < lastPos ? DifType.Less : DifType.More);
            i++;
            j++;
        }
        if (switcher != null && childs != null)
        {
            foreach (var Child in childs)
            {
                Child.enabled = true;
                Child.renderer.enabled = true;
            }
        }

        if (interpolator != null && !interpolator.isPlaying)
        {
            interpolator.SetState(InterpolationState.ShowUp);
            interpolator.Play();
        }

        if (interpolatorSwitcher != null && !interpolatorSwitcher.isPlaying)
        {
            interpolatorSwitcher.SetState(InterpolationState.ShowUp);
            interpolatorSwitcher.Play();
        }
    }

    /// <summary>
    /// Returns the index of the player's record in FriendsScores, or -1. The search treats the
    /// array as ordered from the highest score at index 0 downward: a lower score at the midpoint
    /// moves the upper bound in, a higher one moves the lower bound past it.
    /// </summary>
    private int SelfIndexBinarySearch()
    {
        var fb = HighscoresStorage.FriendsScores;
        if (fb == null || fb.Length == 0)
        {
            return -1;
        }

        var selfScore = HighscoresStorage.SelfRecord;
        var lowerI = (long)0;
        var upperI = (long)(fb.Length - 1);
        if (upperI == 0)
        {
            return fb[0].Score == selfScore ? 0 : -1;
        }
        else if (fb[lowerI].Score == selfScore)
        {
            return 0;
        }
        else if (fb[upperI].Score > selfScore)
        {
            return -1;
        }
        var outInd = (int)-1;
        while (true)
        {
            try
            {
                // Trace for scores 900, 700, 500, 300 and a record of 500: i = 1 holds 700, so
                // lowerI becomes 2; then i = 2 matches and 2 is returned.
                var i = (int)(lowerI + (upperI - lowerI) / 2);
                // At the first or last index only an exact match counts; otherwise the search ends
                // with -1.
                if (i == 0 || i == fb.Length - 1)
                {
                    if (fb[i].Score == selfScore)
                    {
                        outInd = i;
                        break;
                    }
                    outInd = -1;
                    break;
                }
                if (fb[i].Score == selfScore)
                {
                    outInd = i;
                    break;
                }
                else if (lowerI >= upperI)
                {
                    outInd = -1;
                    break;
                }
                else if (fb[i].Score < selfScore)
                {
                    upperI = i;
                }
                else
                {
                    lowerI = i + 1;
                }
            }
            catch
            {
                // Any exception inside the loop, such as an index out of range, ends the search
                // with -1.
                outInd = -1;
                break;
            }
        }
        return outInd;
    }

    public void InterpolationEnd(InterpolationState state, Interpolator interpolator)
    {
        // The parameter shadows the field, hence this.interpolator; only the strip's own Hide run
        // turns things off, so they stay visible while sliding out.
        if (interpolator == this.interpolator && interpolator.GetState() == InterpolationState.Hide)
        {
            foreach (var avatar in avatars)
                avatar.Hide();

            if (switcher != null && childs != null)
            {
                foreach (var Child in childs)
                {
                    Child.enabled = false;
                    Child.renderer.enabled = false;
                }
            }
        }
    }

    private void UpdateStartPosition(float offset = 1.5f)
    {
        var cameraPos = transform.localPosition;
        // x is put at the camera's left edge plus offset, keeping y and z; e.g. cameraWidth 5 and
        // offset 1.5 give x = -3.5.
        startPosition = transform.localPosition = new Vector3((-UIComponentCamera.cameraWidth + offset), cameraPos.y, cameraPos.z);
        
        // The interpolator is fetched again and its endpoints reset on each call, so the slide
        // starts 5 units left of the new start position.
        interpolator = GetComponentInChildren<Interpolator>();
        if (interpolator != null)
        {
            interpolator.SetListener(this);
            interpolator.SetFrom(startPosition - new Vector3(5, 0));
            interpolator.SetTo(startPosition);
        }
    }

    void Awake()
    {
        Instance = this;
        // Stays -1 until Show or SaveCurrentPos runs a search.
        CurrentPos = -1;

        var cameraPos = transform.localPosition;
        startPosition = transform.localPosition = new Vector3((-UIComponentCamera.cameraWidth + 1.5f), cameraPos.y, cameraPos.z);

        interpolator = GetComponentInChildren<Interpolator>();
        if (interpolator != null)
        {
            interpolator.SetListener(this);
            interpolator.SetFrom(startPosition - new Vector3(5, 0));
            interpolator.SetTo(startPosition);
        }
        
        if (switcher != null)
        {
            // Switcher child sprites are cached once here and switched together by Show,
            // ShowEmpty, ShowAvatars and InterpolationEnd.
            childs = switcher.GetComponentsInChildren<exSpriteBase>();
            interpolatorSwitcher = switcher.GetComponent<Interpolator>();
            if (interpolatorSwitcher == null)
            {
                Debug.Log("CAN'T FOUND INTERPOLATOR FOR AVATARS ICONS");
            }
            else
            {
                // The switcher's interpolator moves it between its scene position and a point 0.3
                // units to its right.
                interpolatorSwitcher.SetFrom(switcher.transform.localPosition);
                interpolatorSwitcher.SetTo(switcher.transform.localPosition + new Vector3(0.3f, 0));
            }
        }
    }
}
