/*
 * Shows a floating bonus banner. Init plays a sound for the bonus type, fills the bonus and score
 * labels and sizes and colours their backgrounds. It then slides the banner up while it fades, and
 * the banner destroys itself when the move ends. A static count of live banners is shared by every
 * instance; each one moves a new banner's start down by one banner height and raises its panel
 * depth, so bonuses shown at once stack rather than overlap.
 */
using UnityEngine;
using System;
using Hashtable = System.Collections.Hashtable;
using TMPro;


public class BonusMessage : MonoBehaviour
{
////////////////////////////////////////////////////////////////////////////
//// CONST                                                              /////
////////////////////////////////////////////////////////////////////////////

    private const int PADDING = 26;
    private const float HEIGHT = 108f;

    private const float SLIDE_DISTANCE = 50f;
    private const float STARTING_Y = 75f;

    /// <summary>
    /// Total slide time; the banner stays opaque for OPAQUE_DUR and fades during the remaining
    /// second.
    /// </summary>
    private static TimeSpan TOTAL_DUR = System.TimeSpan.FromSeconds(2.5f);
    private static TimeSpan OPAQUE_DUR = System.TimeSpan.FromSeconds(1.5f);


////////////////////////////////////////////////////////////////////////////
//// DATA MEMBERS                                                       /////
////////////////////////////////////////////////////////////////////////////


    private static int s_currentMessages = 0;


    public TextMeshPro m_bonusLabel;
    public TextMeshPro m_scoreLabel;



////////////////////////////////////////////////////////////////////////////
//// PUBLIC INTERFACE                                                   /////
////////////////////////////////////////////////////////////////////////////

    public void Init(BonusInfo _bonus)
    {
        PlaySound(_bonus);
        m_bonusLabel.text = _bonus.BonusText;
        m_scoreLabel.text = _bonus.ScoreText;

        UpdateDepth();
        UpdateWidths();
        UpdateColors(_bonus);
        // Animate reads the count before the increment below, so a first banner starts at y 75 and
        // a second one, added while the first is alive, starts at 75 - 108 = -33.
        Animate();

        s_currentMessages++;
    }


    private void PlaySound(BonusInfo _bonus)
    {
        string sound = null;

        // Other bonus types play no sound.
        switch (_bonus.BonusType)
        {
            case ScoreBonusType.SameColorLinesRemoved:
            sound = "BonusSameColor";
            break;

            case ScoreBonusType.LargeClustersInRemovedLine:
            sound = "BonusBigCluster";
            break;

            case ScoreBonusType.BoardCleared:
            sound = "BonusEmptyBoard";
            break;
        }

        if (sound != null)
        {
            SoundMgr.Play(sound);
        }
    }




////////////////////////////////////////////////////////////////////////////
//// PRIVATE INTERFACE                                                  /////
////////////////////////////////////////////////////////////////////////////

    private void UpdateDepth()
    {
        // Each banner still alive adds one to the depth, so newer banners draw above older ones.
        transform.GetComponent<UIPanel>().depth = transform.GetComponent<UIPanel>().depth + s_currentMessages;
    }


    private void UpdateWidths()
    {
        Transform bgNode = m_bonusLabel.transform.parent.Find("bg");
        Transform bg3dNode = m_bonusLabel.transform.parent.Find("bg_depth");
        // Label width plus PADDING on each side: a label 200 wide gives backgrounds 252 wide.
        // Needs siblings named bg and bg_depth under the label's parent.
        int width = (int)m_bonusLabel.preferredWidth + PADDING*2;
        bgNode.GetComponent<UITexture>().width = width;
        bg3dNode.GetComponent<UITexture>().width = width;

        Transform scoreBgNode = m_scoreLabel.transform.parent.Find("bg");
        Transform scoreBg3dNode = m_scoreLabel.transform.parent.Find("bg_depth");
        int scoreWidth = (int)m_scoreLabel.preferredWidth + PADDING*2;
        scoreBgNode.GetComponent<UITexture>().width = scoreWidth;
        scoreBg3dNode.GetComponent<UITexture>().width = scoreWidth;
    }


    private void UpdateColors(BonusInfo _bonus)
    {
        BonusColorScheme scheme = BonusColors.GetScheme(_bonus.BonusType);
        SetColor(m_bonusLabel.transform.parent.Find("bg"),     scheme.MessageColor);
        SetColor(m_bonusLabel.transform.parent.Find("bg_depth"), scheme.Message3DColor);

        SetColor(m_scoreLabel.transform.parent.Find("bg"),     scheme.ScoreColor);
        SetColor(m_scoreLabel.transform.parent.Find("bg_depth"), scheme.Score3DColor);
    }


    private void SetColor(Transform _transform, uint _color)
    {
        _transform.GetComponent<UITexture>().color = NGUIMath.HexToColor(_color);
    }


    private void Animate()
    {
        SceneViewUtils.MoveTo(transform, GetStartingPos(), GetEndingPos(), TOTAL_DUR, System.TimeSpan.Zero, UITweener.Method.Linear, OnAnimComplete);
        // The fade lasts TOTAL_DUR - OPAQUE_DUR (1 s) after an OPAQUE_DUR (1.5 s) delay, so it
        // ends together with the 2.5 s move.
        SceneViewUtils.FadeOut(transform, TOTAL_DUR - OPAQUE_DUR, OPAQUE_DUR, UITweener.Method.EaseIn);
    }



    private void OnAnimComplete()
    {
        // Frees this banner's slot so later banners start higher again; banners already moving
        // keep their paths.
        s_currentMessages--;
        Destroy(this.gameObject);
    }


    private Vector3 GetStartingPos()
    {
        return new Vector3(0, STARTING_Y - (s_currentMessages * HEIGHT), 0);
    }


    private Vector3 GetEndingPos()
    {
        // Ends SLIDE_DISTANCE (50) above the start, for example rising from 75 to 125.
        return new Vector3(0, (STARTING_Y + SLIDE_DISTANCE) - (s_currentMessages * HEIGHT), 0);
    }
}
