using UnityEngine;

public delegate void FBTemplateServiceSuccessDelegate(string template);
public delegate void FBTemplateServiceFailureDelegate(string message);
