/*
 * Holds the settings for one tutorial step: the speaker, the line to show, an optional clip name,
 * play-control flags and an optional special event. Each of the three constructors covers one kind
 * of step, and the properties expose every field for reading and changing.
 */
using UnityEngine;

public class TutorialEvent{
	string speaker;
	string comment;
	bool increment;
	bool startBid;
	bool pausePlay;
	bool unPauseplay;
	bool showSummary;
	bool noContraints;
	bool autoClose;
	string clipname = string.Empty;
	Tutorial.SpecialEvent spEvent;

	/// <summary>
	/// An ordinary step: autoClose and noContraints stay false, and there is no special event.
	/// </summary>
	public TutorialEvent(string speak, string com, bool inc, bool bid, bool pause, bool unpause, bool showsum = false,string clip = "")
	{
		speaker = speak;
		comment = com;
		increment = inc;
		startBid = bid;
		pausePlay = pause;
		unPauseplay = unpause;
		showSummary = showsum;
		clipname = clip;
		spEvent = Tutorial.SpecialEvent.NO_EVENT;
	}
	/// <summary>
	/// A step tied to a special event; apart from pausing, every play-control flag is false.
	/// </summary>
	public TutorialEvent(string speak, string com, Tutorial.SpecialEvent eve, bool pause = false, string clip = "")
	{
		speaker = speak;
		comment = com;
		spEvent = eve;
		clipname = clip;
		increment = false;
		startBid = false;
		pausePlay = pause;
		unPauseplay = false;
		showSummary = false;
	}
	/// <summary>
	/// The leading bool separates this overload from the first one. It always sets noContraints,
	/// exposed as PreFerSize, and the clip name keeps its empty default.
	/// </summary>
	public TutorialEvent(bool pause, string speak, string com, bool unpause = false, bool autoclose = false, bool  inc = false, bool bid = false, bool showsum = false)
	{
		speaker = speak;
		comment = com;
		autoClose = autoclose;
		noContraints = true;
		increment = inc;
		startBid = bid;
		pausePlay = pause;
		unPauseplay = unpause;
		showSummary = showsum;
		spEvent = Tutorial.SpecialEvent.NO_EVENT;
	}

	public Tutorial.SpecialEvent SPEvent{
		get {return spEvent;}
		set {spEvent = value;}
	}
	public bool AutoClose{
		get {return autoClose;}
		set {autoClose = value;}
	}
	public bool PreFerSize{
		get {return noContraints;}
		set {noContraints = value;}
	}
	public bool ShowSummary{
		get {return showSummary;}
		set {showSummary = value;}
	}
	public bool UnPauseplay{
		get {return unPauseplay;}
		set {unPauseplay = value;}
	}
	public string Speaker{
		get {return speaker;}
		set {speaker = value;}
	}
	public string Comment{
		get {return comment;}
		set {comment = value;}
	}
	public string ClipName{
		get {return clipname;}
		set {clipname = value;}
	}
	public bool Increment{
		get {return increment;}
		set {increment = value;}
	}
	public bool StartBid{
		get {return startBid;}
		set {startBid = value;}
	}
	public bool PausePlay{
		get {return pausePlay;}
		set {pausePlay = value;}
	}

}
