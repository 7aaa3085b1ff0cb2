/*
 * Holds one client's session state: the login state, the server time offset, debug and
 * command-buffer settings, and the loaded global and galaxy data. The constructor calls
 * UpdateUILayout(false) on the client and then builds a FlightServiceClient over that same client.
 * GlobalData and GalaxyData throw NullReferenceException if read before they are set. Disposing
 * releases the galaxy data, and a flag turns later Dispose calls into no-ops.
 */
using System;
using System.Threading.Tasks;
using PriroLin.Common.Client.NetworkData;

namespace PriroLin.Common.Client;

public class ClientData : IDisposable
{
    public ClientState State { get; set; } = ClientState.LogIn;

    private readonly IPriroLinClient _client;

    private GlobalData _globalData;

    private GalaxyData _galaxyData;

    private bool _isDisposed;

    public ClientData(IPriroLinClient client)
    {
        _client = client;

        _client.UpdateUILayout(false);
        
        FlightServiceClient = new FlightServiceClient(_client);
    }

    public int CommandBufferCount { get; set; }

    public bool Debug { get; set; }

    /// <summary>
    /// Reads the field rather than the property, so it returns 0 instead of throwing when no galaxy
    /// data is loaded.
    /// </summary>
    public int SelectedGalaxyId => _galaxyData?.SelectedGalaxy.Id ?? 0;

    public FlightServiceClient FlightServiceClient { get; set; }

    /// <summary>
    /// Gets or sets the offset of the local time to the server time.
    /// The offset has to be subtracted from the local time to get the server time.
    /// </summary>
    public TimeSpan ServerTimeOffset { get; set; }

    public ClientGeneralState GeneralState { get; set; }

    public GlobalData GlobalData
    {
        get => _globalData ?? throw new NullReferenceException(nameof(GlobalData));
        set => _globalData = value;
    }

    public GalaxyData GalaxyData
    {
        get => _galaxyData ?? throw new NullReferenceException(nameof(GalaxyData));
        set => _galaxyData = value;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Calls DisposeData on any loaded galaxy data and clears the field, so GalaxyData throws again
    /// until it is reassigned. It then forces a collection and returns a task that is already
    /// complete.
    /// </summary>
    public Task DisposeGalaxyData()
    {
        _galaxyData?.DisposeData();
        _galaxyData = null;
        GC.Collect();
        return Task.CompletedTask;
    }

    protected virtual async void Dispose(bool disposing)
    {
        if (!_isDisposed)
        {
            if (disposing)
            {
                await DisposeGalaxyData();
            }

            _isDisposed = true;
        }
    }
}
