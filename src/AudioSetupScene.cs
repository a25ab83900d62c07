/*
 * Keeps the audio listener object alive across later scene loads and shows an animated logo from
 * the "Logo" child at height 18, destroying it with the scene.
 */
using UnityEngine;

public class AudioSetupScene : AbstractScene
{
    public GameObject m_audioListener;
    private AnimatedLogo m_animatedLogo;

    public override string Name
    {
        get { return "AudioSetup"; }
    }

    protected override void OnAwakeCustom()
    {
        DontDestroyOnLoad(m_audioListener);
        CreateLogo();
    }

    protected override void OnDestroyCustom()
    {
        m_animatedLogo.Destroy();
    }

    private void CreateLogo()
    {
        m_animatedLogo = new AnimatedLogo(transform.Find("Logo"), TileBaseType.Type1);
        m_animatedLogo.SetHeight(18f);
    }
}
