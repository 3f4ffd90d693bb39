/*
 * Carries one player comment as data: seat position, text, audio clip, emote, a taunt effect with
 * two taunt positions, and flags for simultaneous play, talking animation, bidding and silence.
 * Fields are set only by the two constructors and read through get-only properties. One
 * constructor builds general comments from arguments with defaults; the other builds bid comments
 * with fixed emote, taunt and simultaneity values.
 */
using UnityEngine;

public class PlayerComments {
    int iPosition;
    string clipComment;
    bool isSimul;
    bool talkingAnimation;
    bool isBid;
    bool issilent;

    AudioClip playClip;

    PlayerTaunts.TauntFXType tauntFX;
    byte emote;
    int tauntPos1 = -1, tauntPos2 = -1;
    // Class constructor
    public PlayerComments(int ipos, string comment, bool issimul, AudioClip clip, byte emo = 11,
        int tPos1 = -1, int tPos2 = -1, PlayerTaunts.TauntFXType tFX = PlayerTaunts.TauntFXType.NO_TAUNT_FX, bool animTalk = true) {
        iPosition = ipos;
        clipComment = comment;
        isSimul = issimul;
        playClip = clip;
        tauntFX = tFX;
        emote = emo;
        tauntPos1 = tPos1;
        tauntPos2 = tPos2;
        talkingAnimation = animTalk;
        // Only the bid constructor sets isBid true; issilent keeps its default false here, so
        // IsSilent is false for every general comment.
        isBid = false;
    }

    public PlayerComments(bool bid, int ipos, string comment, AudioClip clip, bool silent = false) {
        isBid = true;
        iPosition = ipos;
        clipComment = comment;
        isSimul = false;
        playClip = clip;
        tauntFX = PlayerTaunts.TauntFXType.NO_TAUNT_FX;
        // Bid comments get the same emote 11 and no-taunt values that the general constructor uses
        // as defaults.
        emote = 11;
        tauntPos1 = tauntPos2 = -1;
        talkingAnimation = true;
        issilent = silent;
    }

    public bool IsSilent { get { return issilent; } }
    public bool IsBid { get { return isBid; }}
    public bool TalkingAnimation { get { return talkingAnimation; } }
    public byte Emote { get { return emote; } }
    public int IPosition { get { return iPosition; } }

    public string ClipComment { get { return clipComment; } }
    public bool IsSimul { get { return isSimul; } }

    public AudioClip PlayClip { get { return playClip; } }
    public int TauntPos1 { get { return tauntPos1; } }
    public int TauntPos2 { get { return tauntPos2; } }
    public PlayerTaunts.TauntFXType TauntFX { get { return tauntFX; } }
}
