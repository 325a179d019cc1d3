/*
 * Measures the round trip to the server with a ping message while started. Update must be called
 * repeatedly, and it sends at most one ping every three seconds with only one ping outstanding at
 * a time. The request and reply objects are created on the first started Update and then reused.
 * Each reply or timeout updates ping and pingAverage. Outside battle, bucketed values are sent as
 * an analytics event at most once every 180 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using msgmodel;
using obneto.game;
using obneto.game.model;
using obneto.game.ls;
using obneto.game.tcp.pro;

namespace obneto.game.tcp.pro {
public class PingLogic 
{
    public static int ping = 0;
	public static int pingAverage = 0;
	private const bool needUpdateTD = true;
	private const float _sendInterval = 3f;
	

	private static bool _isInit = false;
	private static CSPing _csPB = null;
    private static SCPing _scPB = null;
	private static float _nextSendTime = 0;
	private static bool _sending = false;
	private static float _sendTime = 0;
	private static System.Action<GTCPMessage> _sendCallback = null;
	private static System.Action _sendTimeoutCallback = null;
	
	private static bool _start = false;

	private static Dictionary<string, object> _td_parameters = new Dictionary<string, object>(2);
	private static float _td_nextSendTime = 0;
	private const float _td_sendInterval = 180f;
	
	private static void Init()
	{
		_csPB = new CSPing();
		_scPB = new SCPing();
		_sendCallback = SendCallback;
		_sendTimeoutCallback = SendCallbackTimeout;
	}
	
	public static void Start()
	{
		_start = true;
	}
	
	public static void Stop()
	{
		_start = false;
	}
	
	public static void Update()
	{
		if (!_start)
		{
			return;
		}
		
		if (!_isInit)
		{
			Init();
			_isInit = true;
		}
		
		if (!_sending && (Time.realtimeSinceStartup >= _nextSendTime))
		{
			Send();
			_nextSendTime = Time.realtimeSinceStartup + _sendInterval;
		}
	}
	
	private static void Send()
	{
		_sending = true;
		_sendTime = Time.realtimeSinceStartup;
		
		GTCPMessage msg = new GTCPMessage(_csPB, _scPB);
		// The timeout equals the send interval, so a lost reply frees _sending after three seconds
		// and the next ping can go out.
		msg.timeout = _sendInterval;
		msg.isShowWaiting = false;
		msg.SetSCCallback(_sendCallback);
		msg.SetTimeoutCallback(_sendTimeoutCallback);
        msg.SendMessage();
	}

	private static void SendCallbackTimeout(){
		_sending = false;
		// A timeout is recorded as a 1000 ms ping.
		ping = 1000;
		if(pingAverage != 0){
			// The average is half of the old value plus the new one, so recent samples dominate;
			// for example, 80 and 120 give 100. A zero average counts as no sample yet, so the
			// first value is taken as is.
			pingAverage = (int)((pingAverage + ping) * 0.5f);
		}else{
			pingAverage = ping;
		}
        SendPing(ping);

	}
	private static void SendCallback(GTCPMessage msg)
	{
		_sending = false;
		// Elapsed seconds are converted to whole milliseconds, rounded down: 0.0427 s becomes 42.
		ping = Mathf.FloorToInt((Time.realtimeSinceStartup - _sendTime) * 1000f);
		if(pingAverage != 0){
			pingAverage = (int)((pingAverage + ping) * 0.5f);
		}else{
			pingAverage = ping;
		}
        SendPing(ping);
	}
	
	private static void SendPing(int ping)
	{
		// Returns without advancing the report timer, so a report that falls due during battle
		// goes out with the first sample after it.
		if (Manager.InBattle()) {
			return ;
		}
		if (Time.realtimeSinceStartup > _td_nextSendTime)
		{
			_td_nextSendTime = Time.realtimeSinceStartup + _td_sendInterval;
			
			_td_parameters["ping"] = GetPingDesc(ping);
			_td_parameters["pingAverage"] = GetPingDesc(pingAverage);
			TDGA.SendEvent(_td_parameters);
		}
	}
	
	/// <summary>
	/// Bucket upper bounds are inclusive: 100 gives "000-100ms" and 101 gives "100-200ms". Every
	/// value above 500, including the 1000 used for a timeout, falls in "500-999ms".
	/// </summary>
	private static string GetPingDesc(int ping)
	{
		string desc;
		
		if (ping <= 100)
		{
			desc = "000-100ms";
		}
		else if (ping <= 200)
		{
			desc = "100-200ms";
		}
		else if (ping <= 300)
		{
			desc = "200-300ms";
		}
		else if (ping <= 400)
		{
			desc = "300-400ms";
		}
		else if (ping <= 500)
		{
			desc = "400-500ms";
		}
		else
		{
			desc = "500-999ms";
		}
		
		return desc;
	}
}
}
