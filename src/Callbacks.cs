using UnityEngine;

public delegate void GameEnd();

public delegate void GameStart();

// Publish a player patch id
public delegate void OnPatchEvent(GameObject patchId);
public delegate void OnPatchExitEvent();
public delegate void OnPatchTrigger(GameObject obj);
/// <summary>
/// Declared without use in these files.
/// </summary>
public delegate void OnPatchGgEvent(GameObject obj);

// Receive a link count update
public delegate void OnLinkUpdate(int linkLeft);

// Receives a sew point collected
public delegate void SewPointCollected(GameObject obj);

// Receive drag updates
public delegate void OnDragEvent(Vector2 drag);
public delegate void OnDragFinishEvent(Vector2 drag);
public delegate void LoseEvent();
public delegate void WinEvent();

/// <summary>
/// Carries the hole object that was completed.
/// </summary>
public delegate void HoleComplete(GameObject obj);
