/*
 * Owns the TCP socket to the game server and moves it through connect, receive, send and close
 * while reading and setting TemplateWarpClient._wc.connectionState. The connect methods work over
 * repeated calls: the first creates the socket and starts its Connect coroutine, and a later call,
 * once the socket reports connected, sets isConnected and calls
 * TemplateWarpRequestBuilder.onLogin(true). socket_recv hands received bytes to ResponseData and,
 * when the socket drops, closes it and switches the state to RECOVERING. One instance is reached
 * through the static Channel field.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Engine;

public class WarpChannel : MonoBehaviour
{
    /// <summary>
    /// Static queue of actions; this class neither adds to it nor drains it.
    /// </summary>
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();
    public static WarpChannel Channel;

    /** TCP SOCKET **/
    public TCPSocket client_socket;
    private static readonly object RecieveBufferLocker = new object();
    private string status;
    public string err;
    public bool isConnected = false;
    public bool setReceive = false;
    public int tryToConnectCount = 0;
    private float firstTimeConnect = 0;

    /// <summary>
    /// Handle of the running Connect coroutine, kept so a newer attempt or socket_close can stop it
    /// first.
    /// </summary>
    IEnumerator connectCoroutine = null;

    private void Awake()
    {
        // A newer channel destroys the older object, so Channel points at the most recent one.
        if (Channel != null)
            Destroy(Channel.gameObject);

        Channel = this;
        DontDestroyOnLoad(gameObject);
    }

    public void socket_recovering(bool reset)
    {
        // Acts only while the client is RECOVERING and this channel is not connected; otherwise
        // the call does nothing.
        if (TemplateWarpClient._wc.connectionState == WARPConnectionState.RECOVERING && !isConnected)
        {
            // reset drops the current socket so the block below starts a fresh connection attempt.
            if (reset)
            {
                client_socket.Close();
                client_socket = null;
            }

            if (client_socket == null)
            {
                if (connectCoroutine != null)
                {
                    StopCoroutine(connectCoroutine);
                    connectCoroutine = null;
                }

                client_socket = new TCPSocket(WarpConfig.warp_host, WarpConfig.warp_port);
                connectCoroutine = client_socket.Connect();
                StartCoroutine(connectCoroutine);
                firstTimeConnect = Time.time;
            }
            else if (client_socket.isConnected)
            {
                // Only isConnected and the login call change here; connectionState is left as it
                // is.
                isConnected = true;
                TemplateWarpRequestBuilder.onLogin(true);
            }
        }
    }

    public void socket_connect()
    {
        if (TemplateWarpClient._wc.connectionState == WARPConnectionState.CONNECTING && !isConnected)
        {
            if (client_socket == null)
            {
                if (connectCoroutine != null)
                {
                    StopCoroutine(connectCoroutine);
                    connectCoroutine = null;
                }

                client_socket = new TCPSocket(WarpConfig.warp_host, WarpConfig.warp_port);
                connectCoroutine = client_socket.Connect();
                StartCoroutine(connectCoroutine);
                firstTimeConnect = Time.time;
            }
            else if (client_socket.isConnected)
            {
                isConnected = true;
                TemplateWarpClient._wc.connectionState = WARPConnectionState.CONNECTED;

                TemplateWarpRequestBuilder.onLogin(true);
            }
            else
            {
                // A socket that is neither connected nor reporting an error is treated as still
                // connecting, so the call waits for the next one.
                if (!string.IsNullOrEmpty(client_socket.error))
                {
                    UIHelper.Log(client_socket.error, true);
                    TemplateWarpClient._wc.serverCloseSocket();
                }
            }
        }
    }

    public void socket_close()
    {
        if (connectCoroutine != null)
        {
            StopCoroutine(connectCoroutine);
            connectCoroutine = null;
        }

        if (client_socket != null)
        {
            client_socket.Close();
        }
        // Reset together so a later socket_connect sees no socket and starts a new attempt.
        client_socket = null;
        setReceive = false;
        isConnected = false;
        TemplateWarpClient._wc.connectionState = WARPConnectionState.DISCONNECTED;
    }

    public void socket_recv()
    {
        // With no socket outside recovery the client is told to close; during RECOVERING a missing
        // socket is passed over here.
        if (client_socket == null && TemplateWarpClient._wc.connectionState != WARPConnectionState.RECOVERING)
        {
            TemplateWarpClient._wc.serverCloseSocket();
        }

        if (client_socket == null)
            return;

        // err keeps the last reported error so each distinct error is logged and acted on once.
        if (!string.IsNullOrEmpty(client_socket.error) && err != client_socket.error)
        {
            err = client_socket.error;
            UIHelper.Log("Error: " + err, true);
            UIHelper.Log("client socket not null but have error then close socket", true);

            TemplateWarpClient._wc.serverCloseSocket();
            return;
        }

        // Received bytes go to ResponseData before the connection check below, even when the
        // socket has just dropped.
        byte[] buffer = client_socket.Recv();
        TemplateWarpClient._wc.ResponseData(buffer);

        // WIFI failed
        if (client_socket == null || !client_socket.isConnected)
        {
            // set connection status to RECOVERING
            if (TemplateWarpClient._wc.connectionState != WARPConnectionState.DISCONNECTED)
            {
                // socket_close sets the state to DISCONNECTED, which the assignment after it
                // replaces with RECOVERING.
                Debug.Log("++++++++++++++++++++ DISCONNECT FROM IN GAME ++++++++++++++++++++++++++");
                Debug.Log("set status to RECOVERING");
                socket_close();
                TemplateWarpClient._wc.connectionState = WARPConnectionState.RECOVERING;
                isConnected = false;
            }
        }
    }

    public void socket_send(byte[] buffer)
    {
        // Data is dropped without notice when there is no socket or the channel is not connected.
        if (client_socket != null && isConnected)
        {
            client_socket.Send(buffer);
        }
    }

    public void socket_disconnect()
    {
        // Clears the shared Channel's flag and socket reference without calling Close or stopping
        // the connect coroutine.
        Channel.isConnected = false;
        Channel.client_socket = null;
    }
}
