/*
 * Builds the list of actions the program can run and drives one of them over a selection of files.
 * ActionFactory fills its list with two ExportForm entries, the first with ExportMove off and the
 * second with it on, followed by a CLAction for each DLL found one folder level below the actions
 * directory. CLAction forwards each IAction call by method name, through reflection, to an object
 * created from a loaded assembly. ActionEngine calls Initialise, Run, the thread-level calls and
 * Deinitialise in that order, and feeds items to the action through FileO.DoSelect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using FileOrganiser.Classes;
using FileOrganiser.Data;
using System.Drawing;
using FileOrganiser.Cultures;

namespace FileOrganiser.Actions
{
  public class ActionFactory
  {
    public List<IAction> Actions
    {
      get
      {
        return lsActions;
      }
    }

    /// <summary>
    /// The two export entries always come first; plugin actions follow in the order
    /// Directory.GetDirectories and GetFiles return them.
    /// </summary>
    List<IAction> lsActions = new List<IAction>();

    public ActionFactory()
    {
      {
        ExportForm ef = new ExportForm();
        ef.ExportMove = false;
        lsActions.Add(ef);
      }
      {
        ExportForm ef = new ExportForm();
        ef.ExportMove = true;
        lsActions.Add(ef);
      }

      // Only DLLs inside subfolders of actions are loaded, and a DLL placed directly in actions is
      // not scanned. Each DLL becomes its own entry even when no action type is found in it, and
      // such an entry answers with false or empty values.
      if (Directory.Exists(Program.Path + @"\actions\"))
      {
        string[] saDirs = Directory.GetDirectories(Program.Path + @"\actions\");
        foreach (string sdir in saDirs)
        {
          string[] saFiles = Directory.GetFiles(sdir, "*.dll");
          foreach (string sf in saFiles)
          {
            lsActions.Add(new CLAction(sf));
          }
        }
      }
    }
  }

  public class CLAction : IAction
  {
    /// <summary>
    /// Both are set together by the constructor and stay null when no type in the assembly carries
    /// the attribute, in which case the forwarding methods below return a default value instead of
    /// invoking anything.
    /// </summary>
    Type oType;
    object oAction;

    public CLAction(string sCL)
    {
      Assembly assembly = Assembly.LoadFrom(sCL);
      if (assembly != null)
      {
        foreach (Type type in assembly.GetTypes())
        {
          object[] ao = type.GetCustomAttributes(typeof(System.Attribute), false);
          foreach (System.Attribute a in ao)
          {
            // The attribute is matched by its type name alone, so an attribute class named
            // ActionAttribute in any namespace counts; if several types carry it, the last one
            // scanned replaces the earlier ones.
            if (a.GetType().Name == "ActionAttribute")
            {
              oType = type;
              oAction = Activator.CreateInstance(type);
            }
          }
        }
      }
    }

    #region IAction Members

    /// <summary>
    /// Held on this wrapper only and not passed to the loaded object; ActionEngine.Cancel reads it.
    /// </summary>
    public bool Cancel
    {
      get;
      set;
    }

    public bool Initialise()
    {
      if (oAction == null)
      {
        return false;
      }

      // The method is looked up by name on every call, so the loaded type must expose a public
      // method with this name, and its boxed bool result is unboxed here.
      MethodInfo method = oType.GetMethod("Initialise");
      return (bool)method.Invoke(oAction, new object[] { } );
    }

    public bool ThreadInitialise(long lCount)
    {
      if (oAction == null)
      {
        return false;
      }

      MethodInfo method = oType.GetMethod("ThreadInitialise");
      return (bool)method.Invoke(oAction, new object[] { lCount } );
    }

    public System.Drawing.Image GetImage(bool bSmall)
    {
      if (oAction == null)
      {
        return null;
      }

      MethodInfo method = oType.GetMethod("GetImage");
      return (System.Drawing.Image)method.Invoke(oAction, new object[] { bSmall } );
    }

    public string GetName()
    {
      if (oAction == null)
      {
        return "";
      }

      MethodInfo method = oType.GetMethod("GetName");
      return (string)method.Invoke(oAction, new object[] { } );
    }

    public string GetDescription()
    {
      if (oAction == null)
      {
        return "";
      }

      MethodInfo method = oType.GetMethod("GetDescription");
      return (string)method.Invoke(oAction, new object[] { } );
    }

    public bool Run(ActionEngine.RunDelegate run, ActionEngine.JoinDelegate join)
    {
      if (oAction == null)
      {
        return false;
      }

      // The engine's RunThread and Join delegates are handed over as they are, so the loaded
      // object decides whether work starts on a separate thread.
      MethodInfo method = oType.GetMethod("Run");
      return (bool)method.Invoke(oAction, new object[] { run, join });
    }

    public void ThreadOnItem(List<ISortValue> sLevels, FileInfo fi, object oParam)
    {
      if (oAction == null)
      {
        return;
      }

      MethodInfo method = oType.GetMethod("ThreadOnItem");
      method.Invoke(oAction, new object[] { sLevels, fi, oParam });
    }

    public bool ThreadDeinitialise()
    {
      MethodInfo method = oType.GetMethod("ThreadDeinitialise");
      return (bool)method.Invoke(oAction, new object[] {} );
    }

    public bool Deinitialise()
    {
      if (oAction == null)
      {
        return false;
      }

      MethodInfo method = oType.GetMethod("Deinitialise");
      return (bool)method.Invoke(oAction, new object[] { });
    }

    #endregion
  }

  /// <summary>
  /// action and fileOrganiser must be set before Execute; hsFiles is optional and, when set, limits
  /// processing to the files it contains.
  /// </summary>
  public class ActionEngine
  {
    public delegate bool RunDelegate();
    public delegate bool JoinDelegate();

    bool bCancel;
    Thread exportingThread;
    long lCount;

    public IAction action;
    public List<ISortValue> lsLevel;
    public FileO fileOrganiser;
    public HashSetEx<FileInfoEx> hsFiles;

    /// <summary>
    /// Passed to FileO.DoSelect as its cancel check; true when either the engine flag or the
    /// action's own Cancel is set.
    /// </summary>
    public bool Cancel()
    {
      return bCancel || action.Cancel;
    }

    bool Join()
    {
      exportingThread.Join();
      return true;
    }

    /// <summary>
    /// Handed to IAction.Run: starts RunBlocking on a new thread and returns at once, and Join then
    /// blocks until that thread finishes.
    /// </summary>
    bool RunThread()
    {
      exportingThread = new Thread(delegate()
      {
        RunBlocking();
      });
      exportingThread.Start();
      return true;
    }

    /// <summary>
    /// The count goes to ThreadInitialise before any item: with hsFiles set it is the set's size,
    /// otherwise FileO counts the items for lsLevel. DoSelect then calls ThreadOnItem for each
    /// item, and ThreadDeinitialise follows.
    /// </summary>
    bool RunBlocking()
    {
      if (hsFiles == null)
      {
        lCount = fileOrganiser.Count(lsLevel);
      }
      else
      {
        lCount = hsFiles.Count;
      }

      action.ThreadInitialise(lCount);

      fileOrganiser.DoSelect(lsLevel, false, 0, new FileO.OnSelectItemDelegate(ThreadOnItem), new FileO.CancelDelegate(Cancel), null);

      action.ThreadDeinitialise();

      return true;
    }

    /// <summary>
    /// When Run returns false the work runs here on the caller's thread instead. Deinitialise runs
    /// even if Initialise returned false, and Execute itself always returns true.
    /// </summary>
    public bool Execute()
    {
      if (action.Initialise())
      {
        if (action.Run(RunThread, Join) == false)
        {
          RunBlocking();
        }
      }
      action.Deinitialise();

      return true;
    }

    /// <summary>
    /// Items outside hsFiles are dropped, and the action receives the plain FileInfo rather than
    /// the FileInfoEx wrapper.
    /// </summary>
    void ThreadOnItem(List<ISortValue> sLevels, FileInfoEx fie, object oParam)
    {
      if (hsFiles != null)
      {
        if (!hsFiles.Contains(fie))
        {
          return;
        }
      }

      action.ThreadOnItem(sLevels, fie.fi, oParam);
    }
  }
}
