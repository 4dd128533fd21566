using UnityEngine;
using System.Collections;

public delegate void HighScoreSuccessDelegate(ArrayList scores);
public delegate void HighScoreFailureDelegate(string message);
