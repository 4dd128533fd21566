using System.Collections;

public delegate void BeesServiceSuccessDelegate(ArrayList bees);
public delegate void BeesServiceFailureDelegate(string message);
