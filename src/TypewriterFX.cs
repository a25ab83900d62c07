using System;
using ValleRia.Core;
using ValleRia.Tick;

public class TypewriterFX : ITickListener
{
    private readonly TimeSpan m_charDelay;
    private readonly Action<string> OnUpdate;
    private readonly Action<string> OnFinish;

    private string m_text;
    private int m_index;
    private TickReceiver m_tickReceiver;
    private bool m_tagOpened;
    private float m_dt;
    
    public TypewriterFX(TimeSpan _charDelay, Action<string> _onUpdate, Action<string> _onFinish = null)
    {
        m_charDelay = _charDelay;
        OnUpdate = _onUpdate;
        OnFinish = _onFinish;
        m_tagOpened = false;
        m_dt = 0f;
    }
        
    public void SetText(string _text)
    {
        m_text = _text;
        m_index = 0;
        Start();
    }
        
    private void Start()
    {
        SW.TickAgent.AddListener(this);
        UpdateNext();
    }
    private void Stop()
    {
        SW.TickAgent.RemoveListener(this);
    }

    void UpdateNext()
    {
        if (m_index >= m_text.Length)
        {
            if (OnFinish != null) OnFinish(m_text);
            Stop();
            return;
        }

        string next = GetNextString();
        OnUpdate(next);
    }

    string GetNextString()
    {
        bool done = false;
        int loopCount = 0;
        int start = m_index;

        while (!done && loopCount++ < 200)
        {
            if (start >= m_text.Length)
                break;

            char ch = m_text[start];
            if (ch == '<')
            {
                m_tagOpened = true;
            }
            else if (!m_tagOpened)
            {
                done = true;
            }
            else if (m_tagOpened && ch == '>')
            {
                m_tagOpened = false;
                done = true;
            }
            start++;
        }

        m_index = start;
        return m_text.Substring(0, m_index);
    }

    public void Tick(float _dt)
    {
        m_dt += _dt;
        int targetIndex = (int)(m_dt / (float)m_charDelay.TotalSeconds);
        int indexDiff = targetIndex - m_index;
        if (indexDiff < 0)
        {
            m_dt += (float)m_charDelay.TotalSeconds * -indexDiff;
            indexDiff = 0;
        }

        // run indexDiff times to account for long lags
        for (int i = 0; i < indexDiff; ++i)
        {
            UpdateNext();
        }
    }
}
