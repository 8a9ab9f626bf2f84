using System;
using System.Windows.Forms;
using System.Threading;
using telvedor.Ixnera;

namespace telvedor.sql
{
  /// <summary>
  /// includes the business database and/or the importentextDatabase.
  /// </summary>
  public class ClsCores
  {
    /// <summary>
    /// is done if a new deltabase or exportfile is loaded
    /// </summary>
    public event EventHandler LoadedData_Core;
    /// <summary>
    /// is done if a new textbase or exportfile is loaded
    /// </summary>
    public event EventHandler LoadedText_Core;
    /// <summary>
    /// The delta database.
    /// </summary>
    public ClsDc5 Dc5;
    /// <summary>
    /// The text database
    /// </summary>
    public ClsTc5 Tc5;
    /// <summary>
    /// the thread loading the deltabase
    /// </summary>
    private readonly Thread trDc5;
    /// <summary>
    /// the thread loading the textbase
    /// </summary>
    private readonly Thread trTc5;
    /// <summary>
    /// The dc5 finished loading
    /// </summary>
    private bool isDc5LoadingFinished;
    /// <summary>
    /// The is tc loading finished
    /// </summary>
    private bool isTc5LoadingFinished;
    /// <summary>
    /// tells whether  datacorecompilation is finished
    /// </summary>
    public bool IsDc5LoadingFinished
    {
      get
      {
        // A thread that has ended counts as finished even if the flag was never set, so a thread
        // that was never started also reports true here.
        if (isDc5LoadingFinished || !trDc5.IsAlive)
          return true;
        return false;
      }
    }
    /// <summary>
    /// tells whether textcorecompilation is finished
    /// </summary>
    public bool IsTc5LoadingFinished
    {
      get
      {
        if (isTc5LoadingFinished || !trTc5.IsAlive)
          return true;
        return false;
      }
    }
    /// <summary>
    /// gets the build of the loaded dc5 or -1 it this is not yet loaded.
    /// </summary>
    public int Dc5Build
    {
      get
      {
        // Reads the version through History, so it needs Dc5.History to be set once Dc5 is
        // assigned.
        if (Dc5 != null)
          return Dc5.History.Version;
        return -1;
      }
    }

    /// <summary>
    /// starts the core caching in a separated thread
    /// </summary>
    private ClsCores() : this(true) { }

    /// <summary>
    /// starts the core caching in a separated thread
    /// </summary>
    private ClsCores(bool loadAllApplications)
    {
      // init threads

      // start caching in datacore core
      trDc5 = new Thread(x => LoadDataCore(string.Empty, loadAllApplications))
      {
        Priority = ThreadPriority.BelowNormal,
        IsBackground = true
      };
      // Both loader threads run in STA because the catch blocks show a MessageBox from the loader
      // thread itself.
      trDc5.SetApartmentState(ApartmentState.STA);

      // start caching in textcore
      trTc5 = new Thread(new ParameterizedThreadStart(LoadTextCore))
      {
        Priority = ThreadPriority.BelowNormal,
        IsBackground = true
      };
      trTc5.SetApartmentState(ApartmentState.STA);
    }

    /// <summary>
    /// Wraps cores that are already loaded; no threads are created, so the finished flags are set
    /// directly and the thread fields stay null.
    /// </summary>
    public ClsCores(ClsDc5 dataCore, ClsTc5 textCore)
    {
      this.Dc5 = dataCore;
      this.Tc5 = textCore;
      isDc5LoadingFinished = true;
      isTc5LoadingFinished = true;
    }

    /// <summary>
    /// loads both cores in own instances and creates an instance of ClsCores that acceses these instances.
    /// </summary>
    public static ClsCores LoadCoresInBackground(bool loadAllApplications = true)
    {
      var cores = new ClsCores(loadAllApplications);

      // The thread delegate ignores the start argument and always passes string.Empty as the
      // program name.
      cores.trDc5.Start(string.Empty);
      cores.trTc5.Start();

      return cores;
    }

    /// <summary>
    /// loads the data core in a separate instance and creates an instance of ClsCores that uses this cores
    /// </summary>
    public static ClsCores LoadDataCoreInBackground()
    {
      var cores = new ClsCores();

      cores.trDc5.Start(string.Empty);

      return cores;
    }
    /// <summary>
    /// loads the text core in a separate instance and creates an instance of ClsCores that uses the text cores
    /// </summary>
    public static ClsCores LoadTextCoreInBackground(ThreadPriority priority)
    {
      // The parameterless constructor creates both threads, but only the text thread is started
      // here; the data thread stays unstarted, so IsDc5LoadingFinished reports true while Dc5
      // stays null.
      var cores = new ClsCores()
      {
        trTc5 = { Priority = priority }
      };

      cores.trTc5.Start(string.Empty);

      return cores;
    }

    /// <summary>
    /// Loads in separate thread the textcore.
    /// </summary>
    public void LoadTextCore(object o)
    {
      try
      {
        // A load failure only shows the message, so Tc5 can remain null after the finished event
        // fires.
        Tc5 = ClsTc5.LoadCurrInstalled(null);
      }
      catch (Exception e1)
      {
        MessageBox.Show(e1.Message);
      }
      finally
      {
        // Set in finally so waiters never block forever, even when loading throws.
        isTc5LoadingFinished = true;
        // Raised on the loader thread with a null sender; handlers that touch controls must
        // marshal to the UI thread.
        LoadedText_Core?.Invoke(null, EventArgs.Empty);
      }
    }
    /// <summary>
    /// Loads in separate thread the datacore.
    /// </summary>
    public void LoadDataCore(object programName)
    {
      LoadDataCore(programName, true);
    }
    /// <summary>
    /// Loads in separate thread the datacore.
    /// </summary>
    public void LoadDataCore(object programName, bool loadAllApplications)
    {
      if (programName == null)
        throw new ArgumentNullException(nameof(programName));

      try
      {
        // On failure Dc5 keeps its previous value, which is null for a fresh instance.
        Dc5 = ClsDc5.TryToOpenDefault(programName.ToString(), loadAllApplications);
      }
      catch (Exception e1)
      {
        MessageBox.Show(e1.Message);
      }
      finally
      {
        isDc5LoadingFinished = true;
        // Raised on the loader thread, not the UI thread, and with a null sender.
        LoadedData_Core?.Invoke(null, EventArgs.Empty);
      }
    }
  }
}
