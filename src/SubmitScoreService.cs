using UnityEngine;

public delegate void SubmitScoreSuccessDelegate();
public delegate void SubmitScoreFailureDelegate(string message);
