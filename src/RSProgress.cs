/*
 * Animates a progress bar between two glory ranks as mission stars grow. Show reads the current
 * mission stars, takes oldRank and its next rank as the ends, and writes their numbers to the two
 * labels. Update then moves oldMissions toward the star count each frame, scales the bar in x, and
 * steps to the next rank pair when the upper end is reached. Rank integer values are compared
 * directly with mission-star counts.
 */
using System;
using UnityEngine;

public class RSProgress:MonoBehaviour {

    [SerializeField]
    TextRenderer lRank;
    [SerializeField]
    TextRenderer rRank;

    [SerializeField]
    exSpriteFont rankTitle;

    bool showed = false;

    /// <summary>
    /// Show reads oldRank as the left end of the bar, and Update reads oldMissions as the starting
    /// fill.
    /// </summary>
    public GloryRank oldRank;
    public float oldMissions;
    GloryRank newRank;
    GloryRank currentRank;

    float oldValue;
    float newValue;
    float currentValue;
    float missions;
    float currentDiff;

    bool increaseDone = false;

    /// <summary>
    /// Walks the enum's values in declaration order; the last value returns itself, and a value not
    /// found is returned unchanged.
    /// </summary>
    GloryRank NextRank(GloryRank rank) {
        var ranks=Enum.GetValues(typeof(GloryRank));
        GloryRank r=rank;
        for(int i=0;i<ranks.Length;i++) {
            if(r==(GloryRank)ranks.GetValue(i)) {
                return (GloryRank)(i==ranks.Length-1?ranks.GetValue(i):ranks.GetValue(i+1));
            }
        }
        return r;
    }

    public void Show() {

        gameObject.SetActiveRecursively(true);
        lRank.gameObject.SetActiveRecursively(true);
        rRank.gameObject.SetActiveRecursively(true);

        currentRank = Glory.CurrentRank;
        rankTitle.text = Glory.CurrentRank.ToString();
        
        newRank=NextRank(oldRank);
        missions=GameInfo.MissionStars;
        currentValue = (int)currentRank;
        oldValue = (int)oldRank;
        newValue = (int)newRank;

        // How much of this rank span the stars cover; zero or less when stars are at or below
        // oldValue or oldRank is the last rank.
        currentDiff = Mathf.Min(missions, newValue) - oldValue;

        lRank.Text=((int)oldRank).ToString();
        rRank.Text=((int)newRank).ToString();
        showed=true;
        increaseDone = false;
    }

    public void Hide() {
        showed = false;
        lRank.gameObject.SetActiveRecursively(false);
        rRank.gameObject.SetActiveRecursively(false);
        gameObject.SetActiveRecursively(false);
    }

    void Update() {

        if (!showed) return;

        // Restarts from the new star count if it changed while showing.
        if(missions != GameInfo.MissionStars)
        {
            Show();
        }

        // Once the fill catches up, one more frame runs to draw the final width, then Update stops
        // until the next Show.
        if(missions - oldMissions < 0.01f)
        {
            if (increaseDone)
            {
                return;
            }
            else
            {
                increaseDone = true;
            }
        }
        if (currentDiff > 0.01f)
        {
            float relatedMissions = Mathf.Min(missions, newValue);
            // Combined with the next line, scale = (oldMissions - oldValue) / (newValue -
            // oldValue). For example, with ranks 2 and 3, stars 2.5 and oldMissions 2.02:
            // currentDiff 0.5, localWidth 0.04, scale 0.02.
            float localWidth = 1f-(((relatedMissions - oldMissions)) / currentDiff); 
            float scale = (localWidth) * ((currentDiff) / (newValue - oldValue));
            transform.localScale = new Vector3(scale, 1.0f, 1.0f);
            // Each step is 1% of the remaining gap but at least 0.02, clamped so it never passes
            // relatedMissions.
            oldMissions += Mathf.Max((missions - oldMissions) * 0.01f, 0.02f);
            if (oldMissions > relatedMissions)
            {
                oldMissions = relatedMissions;
            }
            // The rank pair advances when the fill is within 0.01 of the upper rank; at the last
            // rank currentDiff becomes zero or less, so the bar collapses to zero width.
            if (newValue - oldMissions <= 0.01f)
            {
                oldRank = newRank;
                newRank = NextRank(oldRank);
                oldValue = (int)oldRank;
                newValue = (int)newRank;
                currentDiff = Mathf.Min(missions, newValue) - oldValue;
                lRank.Text = ((int)oldRank).ToString();
                rRank.Text = ((int)newRank).ToString();
            }
        }
        else
        {
            transform.localScale = new Vector3(0f, 1.0f, 1.0f);
        }
    }
}
