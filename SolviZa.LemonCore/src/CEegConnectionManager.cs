/*
 * Drives an EEG reader through connection attempts, one adapter at a time, and reports a simpler
 * connection state to callers. ConnectAny, ConnectSpecific and Reconnect reset and start a search.
 * ConnectNext picks the first detected adapter not yet tried, and InternalConnect starts it. The
 * owner's per-frame Update calls then read the reader's state, advance this state, and after a
 * timeout move on to the next adapter. Once an adapter connects it becomes the preferred device,
 * so a resume after a suspend reconnects to that same device.
 */
using System;
using SolviZa.EegCore;
using SolviZa.ScenarioFrameworkCore;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SolviZa.LemonCore
{
  internal class CEegConnectionManager : IDisposable
  {
    private const bool AllowSimulator = false;
    /// <summary>
    /// Compared against Environment.TickCount: with ConnectingTimemark 1000 and TickCount 21000 the
    /// gap is 20000, which is not below this limit, so CheckConnectionTimeout moves on to the next
    /// adapter.
    /// </summary>
    private const int ConnectionTimeoutMs = 20 * 1000;

    private CResumeManager ResumeManager;

    private CEegReader _EegReader;
    public CEegReader EegReader
    { get { return _EegReader; } }

    private TEegConnectionState _State = TEegConnectionState.Disconnected;
    public TEegConnectionState State
    { get { return _State; } }

    /// <summary>
    /// Tick count at which the current attempt began, or at which a search last failed; only
    /// CheckConnectionTimeout reads it.
    /// </summary>
    private int ConnectingTimemark;
    /// <summary>
    /// While true, timeouts are ignored, so the attempt on the current adapter is never abandoned;
    /// Disconnect clears it.
    /// </summary>
    public bool LockDevice;

    /// <summary>
    /// Device type and name of the adapter to prefer; Unknown together with an empty name means no
    /// preference and makes Reconnect search all adapters.
    /// </summary>
    protected TDetectedEegDeviceType PreferredDeviceType = TDetectedEegDeviceType.Unknown;
    protected string PreferredId = "";
    private bool EventsRigged;

    /// <summary>
    /// Adapters already tried in the current search, matched by device type and name; cleared when
    /// a search starts and when a connection succeeds.
    /// </summary>
    private List<CEegAdapter> AdapterAttempts = new List<CEegAdapter>();

    public CEegConnectionManager(ILemonPlatform platform)
    {
      _EegReader = platform.CreateEegReader();
      ResumeManager = platform.GetResumeManager();
      RigEvents(true);
    }

    public void Dispose()
    {
      RigEvents(false);

      if (_EegReader != null)
      {
        _EegReader.Dispose();
        _EegReader = null;
      }
    }

    /// <summary>
    /// Subscribing sets EventsRigged, and unsubscribing only happens while it is set, so a second
    /// Dispose after the reader is gone skips the removal.
    /// </summary>
    private void RigEvents(bool add)
    {
      if (add)
      {
        _EegReader.StateChanged += EegReader_StateChanged;
        ResumeManager.Resume += Resume;
        ResumeManager.Suspend += Suspend;
      }
      else if (EventsRigged)
      {
        _EegReader.StateChanged -= EegReader_StateChanged;
        ResumeManager.Resume -= Resume;
        ResumeManager.Suspend -= Suspend;
      }

      EventsRigged = add;
    }

    public void Disconnect()
    {
      // Clearing the lock here means every new search starts with timeouts active.
      LockDevice = false;
      if (_EegReader.IsConnected)
      {
        _EegReader.Disconnect();
      }
      if (_EegReader.IsInitialized)
      {
        _EegReader.Uninit();
      }
      _State = TEegConnectionState.Disconnected;
    }

    public void ConnectAny()
    {
      Disconnect();
      AdapterAttempts.Clear();
      PreferredDeviceType = TDetectedEegDeviceType.Unknown;
      PreferredId = "";
      ConnectNext();
    }

    public void ConnectSpecific(TDetectedEegDeviceType deviceType, string id)
    {
      Disconnect();
      AdapterAttempts.Clear();
      PreferredDeviceType = deviceType;
      PreferredId = id;

      // Unlike ConnectNext, this match accepts a Simulator adapter if its type and name are the
      // ones asked for.
      ReadOnlyCollection<CEegAdapter> adapters = EegReader.DetectEegAdapters();

      CEegAdapter adapter = null;
      foreach (CEegAdapter a in adapters)
      {
        if (a.DetectedDeviceType == PreferredDeviceType && a.Name == PreferredId)
        {
          adapter = a;
          break;
        }
      }

      // If the requested adapter is not present, fall back to searching all adapters in detection
      // order.
      if (adapter == null)
      {
        ConnectNext();
      }
      else
      {
        InternalConnect(adapter);
      }
    }

    public void Reconnect()
    {
      // After a successful connection the preferred fields hold that adapter, so this targets it
      // again.
      if (PreferredDeviceType == TDetectedEegDeviceType.Unknown && PreferredId == "")
        ConnectAny();
      else
        ConnectSpecific(PreferredDeviceType, PreferredId);
    }

    private void ConnectNext()
    {
      Disconnect();

      CEegAdapter adapter = null;
      var adapters = EegReader.DetectEegAdapters();

      foreach (CEegAdapter a in adapters)
      {
        var sameAdapters = from x in AdapterAttempts
                           where x.DetectedDeviceType == a.DetectedDeviceType && x.Name == a.Name
                           select x;

        // Take the first adapter not yet tried in this search, skipping Simulator adapters.
        if (sameAdapters.Count() == 0 && a.DetectedDeviceType != TDetectedEegDeviceType.Simulator)
        {
          adapter = a;
          break;
        }
      }

      if (adapter == null)
      {
        // All adapters are used up: finding no hardware counts as a search failure, while adapters
        // that were tried and timed out count as a connecting failure. Update does nothing in
        // either failed state, so only a new connect call restarts the search.
        if (adapters.Count == 0
            || (adapters.Count == 1 && (adapters[0].DetectedDeviceType == TDetectedEegDeviceType.Simulator))
            )
          _State = TEegConnectionState.Failed_Searching;
        else
          _State = TEegConnectionState.Failed_Connecting;
        ConnectingTimemark = Environment.TickCount;
      }
      else
      {
        InternalConnect(adapter);
      }
    }

    private void InternalConnect(CEegAdapter adapter)
    {
      // Recorded before connecting, so that after a timeout on this adapter ConnectNext skips it.
      AdapterAttempts.Add(adapter);

      _State = TEegConnectionState.Connecting;
      _EegReader.Init(adapter);
      _EegReader.Connect();
      ConnectingTimemark = Environment.TickCount;
    }

    public virtual void Update()
    {
      if (EegReader.IsConnected)
      {
        EegReader.ProcessEvents();
      }

      switch (State)
      {
        case TEegConnectionState.Disconnected:
        case TEegConnectionState.Failed_Connecting:
        case TEegConnectionState.Failed_Searching:
          break;
        // Connected is polled as well, so this state follows the reader if it drops back to an
        // earlier stage.
        case TEegConnectionState.Connecting:
        case TEegConnectionState.Handshaking:
        case TEegConnectionState.Connected:
          UpdateConnecting();
          break;
        default:
          throw new Exception("Unexpected connection state: " + State.ToString());
      }
    }

    private void UpdateConnecting()
    {
      switch (_EegReader.State)
      {
        case TEegReaderState.UnInitialized:
        case TEegReaderState.Initializing:
          _State = TEegConnectionState.Connecting;
          CheckConnectionTimeout();
          break;
        case TEegReaderState.Connecting:
        case TEegReaderState.Configuring_Device:
          _State = TEegConnectionState.Handshaking;
          CheckConnectionTimeout();
          break;
        case TEegReaderState.Connected:
          _State = TEegConnectionState.Connected;
          // Remember this adapter for Reconnect and empty the tried list for the next search.
          PreferredDeviceType = EegReader.Adapter.DetectedDeviceType;
          PreferredId = EegReader.Adapter.Name;
          AdapterAttempts.Clear();
          break;
        default:
          throw new Exception("Unexpected reader state: " + _EegReader.State);
      }
    }

    private void CheckConnectionTimeout()
    {
      if (LockDevice)
      {
        return;
      }

      // Still under the limit, so the current attempt continues.
      if (Environment.TickCount - ConnectingTimemark < ConnectionTimeoutMs)
      {
        return;
      }

      ConnectNext();
    }

    private void EegReader_StateChanged(object sender, EventArgs e)
    {
      if (EegReader.State == TEegReaderState.Connecting)
      {
        // As soon as the reader starts connecting, it is given its device's default configuration.
        EegReader.ApplyDeviceConfig(EegReader.DeviceInfo.DefaultDeviceConfig);
      }
    }

    public void Suspend(CResumeManager mgr)
    {
      Disconnect();
    }

    public void Resume(CResumeManager mgr)
    {
      // Suspend drops the connection; resume reconnects to the preferred device, or searches again
      // if none is set.
      Reconnect();
    }
  }
}
