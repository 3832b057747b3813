/*
 * Callback contract with a single notification fired when trackables update.
 */
using UnityEngine;

public interface ITrackerEventHandler
{
    void OnTrackablesUpdated();
}
