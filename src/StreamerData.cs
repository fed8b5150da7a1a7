/*
 * StreamerData describes one streamer's blind, level and player limits, online state, avatar and
 * separate hls_url and rtmp_url links, and ListStreamer collects them.
 */
using System;
using System.Collections.Generic;

public class ListStreamer {
	
	public ListStreamer () {
		
	}
	/// <summary>
	/// Starts empty, not null, so it can be iterated before anything is added.
	/// </summary>
	public List<StreamerData> streamers = new List<StreamerData> ();
}

[Serializable]
public class StreamerData
{
	public int id;
	public int maxBlind;

	public int maxLevel;
	public int maxPlayer;
	public int minBlind;
	public int minLevel;
	public string name;
	public int yearOfBirth;
	public string staggering;

	public bool isOnline;
	public string timeOnline;
	public string avatar;
	public string hls_url;
	public string rtmp_url;
	public int modId;
	public int currentState;

}
