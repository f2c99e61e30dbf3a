/*
 * Contract for a task owner that exposes its agent component and blackboard and accepts named
 * events.
 */
using UnityEngine;

public interface ITaskSystem {
	Component agent { get; }
	Blackboard blackboard { get; }

	void SendTaskOwnerDefaults();
	void SendEvent(string eventName);
}
