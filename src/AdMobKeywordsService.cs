/*
 * Declares the success callback that receives keywords and the failure callback that receives a
 * message.
 */
using UnityEngine;

public delegate void AdMobKeywordsServiceSuccessDelegate(string keywords);
public delegate void AdMobKeywordsServiceFailureDelegate(string message);
