/*
 * Shows the current and upcoming board sizes as rows×columns text, with a fill bar for progress.
 */
using UnityEngine;
using TMPro;


public class BoardProgressBar : MonoBehaviour
{
    public TMP_Text m_currentSize;
    public TMP_Text m_upcomingSize;
    public UISprite m_bar;


    public void UpdateProgress(GridRect _currentSize, GridRect _upcomingSize, float _progress)
    {
        // A board 4 high and 5 wide reads "4×5".
        m_currentSize.text  = _currentSize.height.ToString()  + "×" + _currentSize.width.ToString();
        m_upcomingSize.text = _upcomingSize.height.ToString() + "×" + _upcomingSize.width.ToString();
        UpdateBar(_progress);
    }


    public void UpdateProgress(float _progress)
    {
        UpdateBar(_progress);
    }


    private void UpdateBar(float _progress)
    {
        m_bar.fillAmount = _progress;
    }
}
