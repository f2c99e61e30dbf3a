// Stand-in for NodeCanvas's tasks (Task, ActionTask, ConditionTask): a task is a component run for an agent with a blackboard; a subclass does its work in OnExecute or OnCheck.
using UnityEngine;

namespace NodeCanvas
{
	public abstract class Task : MonoBehaviour
	{
		protected Component agent;
		protected Blackboard blackboard;

		protected void SetOwner(Component agent, Blackboard blackboard)
		{
			this.agent = agent;
			this.blackboard = blackboard;
		}
	}
}

public abstract class ActionTask : NodeCanvas.Task
{
	public void ExecuteAction(Component agent, Blackboard blackboard)
	{
		SetOwner(agent, blackboard);
		OnExecute();
	}

	protected abstract void OnExecute();
}

public abstract class ConditionTask : NodeCanvas.Task
{
	public bool CheckCondition(Component agent, Blackboard blackboard)
	{
		SetOwner(agent, blackboard);
		return OnCheck();
	}

	protected abstract bool OnCheck();
}
