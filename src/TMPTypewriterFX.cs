/*
 * Connects a TypewriterFX to a TextMeshPro object: text passed to SetText goes to the effect, and
 * each string the effect reports is written to the TMP text.
 */
using System;
using TMPro;

public class TMPTypewriterFX
{
    private readonly TextMeshPro m_tmp;
    private readonly TypewriterFX m_fx;

    public TMPTypewriterFX(TextMeshPro _tmp, TimeSpan _charDelay)
    {
        m_tmp = _tmp;
        m_fx = new TypewriterFX(_charDelay, OnUpdate);
    }

    public void SetText(string _text)
    {
        m_fx.SetText(_text);
    }

    private void OnUpdate(string _text)
    {
        m_tmp.text = _text;
    }
}
