// Test helper: passes the console on and keeps a copy, so a test can read what the stand-ins logged
// (their only outside view: a score the leaderboard holds, an event Flurry got, a URL opened).
using System;
using System.IO;
using System.Text;

public sealed class ConsoleRecorder : TextWriter
{
    private readonly TextWriter m_out;
    private readonly StringBuilder m_text = new StringBuilder();

    public ConsoleRecorder(TextWriter _out) {
        m_out = _out;
    }

    public override Encoding Encoding { get { return m_out.Encoding; } }

    public override void Write(char _value) {
        lock (m_text) {
            m_text.Append(_value);
        }
        m_out.Write(_value);
    }

    public override void Write(string _value) {
        lock (m_text) {
            m_text.Append(_value);
        }
        m_out.Write(_value);
    }

    /// <summary>The length so far: a test reads only what was logged after a mark.</summary>
    public int Mark { get { lock (m_text) { return m_text.Length; } } }

    public string Since(int _mark) {
        lock (m_text) {
            return m_text.ToString(_mark, m_text.Length - _mark);
        }
    }
}
