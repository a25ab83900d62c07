// Stand-in for NGUI's EventDelegate: the callback type that tween finish handlers are given as.
public class EventDelegate
{
    public delegate void Callback();
}
