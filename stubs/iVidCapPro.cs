// Stand-in for the iVidCapPro iOS recorder: its behaviours, with nothing to record on this Android player.
using UnityEngine;

public class iVidCapPro : MonoBehaviour { }
public class iVidCapProVideo : MonoBehaviour { }
public class iVidCapProAudio : MonoBehaviour { }
