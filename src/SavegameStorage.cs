/*
 * Saves one game to standard.sav under Unity's persistent data path. It writes either plain text
 * or, in binary mode, a length-prefixed string through BinaryWriter. A file must be read back in
 * the mode it was written in, because ReadString expects that prefix. Load gives null when the
 * file is absent or unreadable.
 */
using System;
using System.IO;
using ValleRia.IO;
using ValleRia.StlAbstraction;
using Directory = ValleRia.StlAbstraction.Directory;
using File = ValleRia.StlAbstraction.File;

public class SavegameStorage : AbstractSavegameStorage
{
  private string m_path;
  private bool m_useBinary;

  public SavegameStorage(bool _useBinary)
  {
    m_path = PathUtils.Combine(UnityEngine.Application.persistentDataPath,"standard.sav");
    m_useBinary = _useBinary;
  }

  public override void Save(ISavegame _savegame)
  {
    // Serialize catches its own errors, so only the file steps are inside the try below.
    string serialized = Serialize(_savegame);
    try
    {
      Directory.CreateDirectory(Path.GetDirectoryName(m_path));
      // The old file is removed before writing, and deleting a path that does not exist does not
      // throw.
      System.IO.File.Delete(m_path);
      WriteContent(serialized);
    }
    catch (Exception ex)
    {
      SWLogger.Error("Cannot write savegame to path:"+m_path+", content:\n"+serialized+", Error: "+ex);
    }
  }

  public override ISavegame Load()
  {
    if (!File.Exists(m_path))
    {
      return null;
    }
    // A null from ReadContent goes to Unserialize, whose first try catches the failed split.
    return Unserialize(ReadContent());
  }

  public override void Delete()
  {
    File.Delete(m_path);
  }

  private void WriteContent(string _content)
  {
    if (m_useBinary)
    {
      using (BinaryWriter writer = new BinaryWriter(System.IO.File.Create(m_path)))
      {
        writer.Write(_content);
      }
    }
    else
    {
      using (StreamWriter writer = new StreamWriter(File.Create(m_path)))
      {
        writer.Write(_content);
      }
    }
  }

  private string ReadContent()
  {
    if (m_useBinary)
    {
      try
      {
        using (BinaryReader reader = new BinaryReader(System.IO.File.Open(m_path,FileMode.Open)))
        {
          return reader.ReadString();
        }
      }
      catch (Exception ex)
      {
        SWLogger.Error("Error while loading savegame. Will return a null savegame. "+ex);
        return null;
      }
    }
    else
    {
      try
      {
        using (StreamReader reader = new StreamReader(System.IO.File.Open(m_path,FileMode.Open)))
        {
          return reader.ReadToEnd();
        }
      }
      catch (Exception ex)
      {
        SWLogger.Error("Error while loading savegame. Will return a null savegame. "+ex);
        return null;
      }
    }
  }
}
