/*
 * Holds the client's single connection to the flight service in static state and reopens it on
 * demand. Connect builds a duplex WCF channel with username credentials and makes ClientCallback
 * the receiver of server calls. The connection counts as live only after the server's Initialize
 * call returns. The stored login lets the FlightService getter reconnect lazily after
 * LocalDisconnect, which the channel's Faulted and Closed events trigger.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Windows;
using PriroLin.Common;

using PriroLin.Common.FlightService.Interfaces;
using PriroLin.Client.Classes;
using PriroLin.Client.Properties;
using System.Threading;

namespace PriroLin.Client
{
    static class Connection
    {
        /// <summary>Active service references</summary>
        static IFlightService _flightService;

        /// <summary>Login credentials for re-opening dropped connections.</summary>
        static string _login;

        /// <summary>Password credentials for re-opening dropped connections.</summary>
        static string _password;

        /// <summary>Should we use a local server for testing?</summary>
        static bool _useLocal;

        internal static bool Connected { get; private set; }

        /// <summary>Communication channel with the Flight Server service.</summary>
        internal static IFlightService FlightService
        {
            get
            {
                // Each access may reconnect. When Connected is false and a login was stored,
                // Connect runs again with the saved credentials and can throw; with no prior login
                // it throws FaultException.
                if (!Connected)
                {
                    if(!string.IsNullOrEmpty(_login))
                    {
                        Connect(_login, _password, _useLocal);
                    }
                    else
                    {
                        throw new FaultException("Connect must take place before performing communications.");
                    }
                }

                return _flightService;
            }
        }

        internal static void Connect(string login, string password, bool useLocal)
        {
            // Throws only on null login or password; an empty string passes these checks. If
            // Connected is already true, channel setup is skipped and Initialize is called again
            // on the existing channel.
            if (login == null)
                throw new ArgumentNullException("login");
            if (password == null)
                throw new ArgumentNullException("password");

            try
            {
                if (!Connected)
                {
                    // Uses transport security plus a username/password message credential. The
                    // buffer and message limits are raised to 104857600 bytes, which is 100 × 1024
                    // × 1024, or 100 MiB.
                    var binding = new NetTcpBinding(SecurityMode.TransportWithMessageCredential);
                    binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
                    binding.MaxBufferSize = 104857600;
                    binding.MaxReceivedMessageSize = binding.MaxBufferPoolSize = binding.MaxBufferSize;
                    EndpointAddress address = new EndpointAddress(new System.Uri(Settings.Default.FlightServiceAddress), EndpointIdentity.CreateDnsIdentity("SEMW3"));

                    // Local mode keeps the configured address but replaces that host name with
                    // localhost.
                    if (useLocal)
                    {
                        address = new EndpointAddress(new System.Uri(Settings.Default.FlightServiceAddress.Replace("alpha.flightserver.example", "localhost")), EndpointIdentity.CreateDnsIdentity("SEMW3"));
                    }
                    
                    // Server-to-client calls arrive on this new ClientCallback instance.
                    var callBack = new InstanceContext(new ClientCallback());

                    _proxy = new DuplexChannelFactory<IFlightService>(callBack, binding, address);

                    // Credentials are saved before the channel is created, so they stay available
                    // for a later reconnect even if the rest of Connect fails.
                    _login = login;
                    _password = password;
                    _useLocal = useLocal;
                    
                    // Sets local login credentials if not null.
                    if (_proxy.Credentials != null)
                    {
                        _proxy.Credentials.UserName.UserName = login;
                        _proxy.Credentials.UserName.Password = password;
                        _proxy.Credentials.ServiceCertificate.Authentication.CertificateValidationMode = System.ServiceModel.Security.X509CertificateValidationMode.PeerOrChainTrust;
                    }

                    // CreateChannel opens the factory if needed, which the State check below
                    // depends on. The channel itself opens on its first call.
                    _flightService = _proxy.CreateChannel();

                    // Valid channel
                    ((IChannel)_flightService).Faulted += FlightServiceFaulted;
                    ((IChannel)_flightService).Closed += FlightServiceClosed;

                }
            }
            catch
            {
                // Any setup error is replaced by this generic message, so the original exception's
                // details are not passed on.
                throw new Exception("Error connecting to proxy.");
            }

            if (_proxy.State == CommunicationState.Opened)
            {
                try
                {
                    // Connected becomes true only after Initialize, which sends the client
                    // version, returns without throwing.
                    _flightService.Initialize(VersionGetter.GetVersion);

                    Connected = true;
                }
                catch (Exception ex)
                {
                    // The channel and proxy are aborted and Connected is false, so a later attempt
                    // builds a new channel.
                    var channel = (IChannel)_flightService;
                    if (channel != null)
                    {
                        // Handlers are removed first because Abort closes the channel and would
                        // otherwise raise Closed and run LocalDisconnect during this cleanup.
                        channel.Faulted -= FlightServiceFaulted;
                        channel.Closed -= FlightServiceClosed;
                        channel.Abort();
                    }
                    _proxy.Abort();
                    Connected = false;
                    _flightService = null;
                    _proxy = null;

                    // When present, the inner exception's message is rethrown instead of the
                    // wrapper's.
                    if (ex.InnerException != null)
                    {
                        throw new Exception(ex.InnerException.Message);
                    }
                    else
                    {
                        throw new Exception(ex.Message);
                    }
                }
            }
            else
            {
                throw new Exception("Login failed (Generic).");
            }
        }

        /// <summary>Flight server disconnect, generic clean-up procedure.</summary>
        internal static void LocalDisconnect(bool displayMessage)
        {
            // The message box and view reset happen only for a live connection, but the proxy is
            // aborted and cleared in every case. Stored credentials are kept, so the next
            // FlightService access reconnects.
            if (Connected)
            {
                if (displayMessage)
                {
                    // MessageBox.Show blocks the calling thread until dismissed. When reached from
                    // a channel event, that thread need not be the UI thread.
                    MessageBox.Show("Disconnected from host.");
                }

                // The view reset is posted to the UI thread because this method can run on channel
                // event threads.
                SendOrPostCallback changeToDisconnect = delegate(object obj)
                {
                    CData.GS = null;
                    CData.StaticClient.ChangeAppTitle("PriroLin Client Alpha (Disconnected)");
                    CData.StaticClient.ChangeState(ClientState.MainMenu);
                };

                ClientCallback.UISyncContext.Post(changeToDisconnect, null);

                Connected = false;
            }
            
            if (_proxy != null)
            {
                _proxy.Abort();
            }

            _proxy = null;
            _flightService = null;
        }

        static void FlightServiceClosed(object sender, EventArgs e)
        {
            LocalDisconnect(true);
        }

        static void FlightServiceFaulted(object sender, EventArgs e)
        {
            // Faults and closes both end in the same disconnect with a message.
            LocalDisconnect(true);
        }
        private static DuplexChannelFactory<IFlightService> _proxy;
    }
}
