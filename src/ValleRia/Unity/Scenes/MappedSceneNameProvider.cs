using System.Collections.Generic;

namespace ValleRia.Unity.Scenes
{
  /// <summary>
  /// Names, for each scene, the root object under which its IScene lives: the mapped name where
  /// the scene has one, else the default (e.g. "UI Root").
  /// </summary>
  public class MappedSceneNameProvider
  {
    private string m_defaultRootName;
    private IDictionary<string, string> m_rootNames;

    public MappedSceneNameProvider(string _defaultRootName, IDictionary<string, string> _rootNames = null)
    {
      m_defaultRootName = _defaultRootName;
      m_rootNames = _rootNames ?? new Dictionary<string, string>();
    }

    public string GetRootNameFor(string _sceneName)
    {
      string name;
      return m_rootNames.TryGetValue(_sceneName, out name) ? name : m_defaultRootName;
    }
  }
}
