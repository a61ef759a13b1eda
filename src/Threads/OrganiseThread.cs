/*
 * Runs file organising on one background STA thread that sleeps until Set is called and then works
 * through the queued entries from Program.Config.dataOrganiser. oPosition is a cursor shared with
 * dataOrganiser: GetNextInfo advances it, setting Cancel stores it through Set, and Clear resets
 * it. Each entry goes to FileO.DoOrganise, whose item and progress callbacks are marshalled to the
 * form with Invoke, and the begin and end events bracket each run. The thread keeps looping until
 * the form reports that it is closing.
 */
using System;
using System.Collections.Generic;
using FileOrganiser.Classes;
using System.Threading;
using FileOrganiser.Data;
using FileOrganiser.Cultures;

namespace FileOrganiser.Threads
{
  class OrganiseThread
  {
    public delegate void OnBeginOrganiseDelegate();
    public event OnBeginOrganiseDelegate OnBeginOrganise;
    public event FileO.OnSelectItemDelegate ThreadOnSelectItem;
    public event FileO.OnOrganiseItemDelegate OnOrganiseItem;
    public event FileO.OnOrganiseProgressDelegate OnOrganiseProgress;
    public delegate void OnEndOrganiseDelegate();
    public event OnEndOrganiseDelegate OnEndOrganise;

    public object Position
    {
      get
      {
        return oPosition;
      }
      set
      {
        oPosition = value;
      }
    }

    public bool Organising
    {
      get
      {
        return bOrganising;
      }
    }

    public bool Cancel
    {
      get
      {
        return bCancelOrganising;
      }
      // Setting true stores the current position through dataOrganiser.Set.
      set
      {
        bCancelOrganising = value;
        if (bCancelOrganising)
        {
          Program.Config.dataOrganiser.Set(ref oPosition);
        }
      }
    }

    /// <summary>
    /// Passed to DoOrganise as its cancel check, so a closing form also stops a run.
    /// </summary>
    public bool CancelOrganising()
    {
      return bCancelOrganising || form.IsClosing();
    }

    public void Set()
    {
      organiseEvent.Set();
    }

    /// <summary>
    /// The loop only ends after being woken by Set while the form is closing, so Join returns only
    /// after such a wake, and Start must have run first.
    /// </summary>
    public void Join()
    {
      organisingThread.Join();
    }

    public void Clear()
    {
      Program.Config.dataOrganiser.Reset(ref oPosition);
    }

    /// <summary>
    /// Several Set calls made before the thread waits wake it only once, and that one wake handles
    /// every pending entry.
    /// </summary>
    AutoResetEvent organiseEvent = new AutoResetEvent(false);
    Thread organisingThread;
    object oPosition = 0;
    bool bOrganising;
    bool bCancelOrganising;
    string sRemStatusText = "";
    MainForm form;

    public OrganiseThread(MainForm form)
    {
      this.form = form;
    }

    public void Start()
    {
      organisingThread = new Thread(delegate()
      {
        Imaging img = new Imaging();
        do
        {
          organiseEvent.WaitOne();

          if (!form.IsClosing())
          {
            SInfo info = Program.Config.dataOrganiser.GetNextInfo(ref oPosition);
            if (info != null)
            {
              ThreadOnBeginOrganise();
              // Cancel stops the loop between entries, while the current DoOrganise call sees it
              // through CancelOrganising.
              while (info != null && !bCancelOrganising)
              {
                Program.Config.fileOrganiser.DoOrganise(new List<string>(info), info.Mask, info.Filter, new FileO.OnOrganiseItemDelegate(ThreadOnOrganiseItem), new FileO.OnOrganiseProgressDelegate(ThreadOnOrganiseProgress), new FileO.CancelDelegate(CancelOrganising), img);

                info = Program.Config.dataOrganiser.GetNextInfo(ref oPosition);
              }
              ThreadOnEndOrganise();
            }
          }
        } while (!form.IsClosing());
      });
      organisingThread.SetApartmentState(ApartmentState.STA);
      organisingThread.Start();
    }

    void ThreadOnBeginOrganise()
    {
      try
      {
        sRemStatusText = "";
        bCancelOrganising = false; ;
        bOrganising = true;
        form.Invoke(new OnBeginOrganiseDelegate(OnBeginOrganise));
      }
      catch (Exception e)
      {
        FileOrganiser.MsgBox.Show(form, e.Message, FileOrganiser.Cultures.Texts.MsgBox_Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
      }
    }

    /// <summary>
    /// The UI handler's result decides whether ThreadOnSelectItem is raised, here on the worker
    /// thread and with null levels.
    /// </summary>
    public bool ThreadOnOrganiseItem(List<ISortValue> lsLevels, FileInfoEx fie, object oParam)
    {
      if ((bool)form.Invoke(new FileO.OnOrganiseItemDelegate(OnOrganiseItem), lsLevels, fie, oParam))
      {
        ThreadOnSelectItem(null, fie, oParam);
      }
      Extensions.ForceDoEvents();
      return true;
    }

    void ThreadOnOrganiseProgress(string sText)
    {
      // Identical text is not sent again, which saves an Invoke per item; the remembered text is
      // cleared at the start and end of each run.
      if (sRemStatusText != sText)
      {
        sRemStatusText = sText;
        form.Invoke(new FileO.OnOrganiseProgressDelegate(OnOrganiseProgress), sText);
        Extensions.ForceDoEvents();
      }
    }

    void ThreadOnEndOrganise()
    {
      // The flags are reset before the end event, so its handler already sees Organising as false.
      bOrganising = false; ;
      bCancelOrganising = false;
      sRemStatusText = "";
      form.Invoke(new OnEndOrganiseDelegate(OnEndOrganise));
    }
  }
}
