using UnityEngine;
using System;
using System.Collections.Generic;
using ZOMBIE_PATH;

/// <summary>
/// The stage's root: begins the nodes marked isStartHere, then every frame drives the active nodes of
/// processList (each waits its delayTime, runs, and hands on through its outconnections: see LogicNode).
/// The stage is won when no node is active any more, or when Finish is called (a boss died).
/// </summary>
public class LogicRoot : StgPrefabAbs
{
	public static BossInterface bossInstance;
	public static Helicopter helicopter;

	public Blackboard blackBoard;
	public List<LogicNode> processList = new List<LogicNode>();
	public Action NotifyBossMoveAttackEnd;

	private List<LogicNode> updating = new List<LogicNode>();
	private Stack<RunTimePathConnection> freeConnections = new Stack<RunTimePathConnection>();
	private bool isFinished;

	void Awake()
	{
		bossInstance = null;
		helicopter = null;
		LogicNode[] nodes = GetComponentsInChildren<LogicNode>(true);
		for (int i = 0; i < nodes.Length; i++)
		{
			if (nodes[i].root == null)
			{
				nodes[i].root = this;
			}
			nodes[i].OnCreated();
		}
	}

	void Start()
	{
		LogicNode[] nodes = GetComponentsInChildren<LogicNode>(true);
		for (int i = 0; i < nodes.Length; i++)
		{
			LogicNode node = nodes[i];
			if (node.isStartHere && !node.isActive && node.Begin(null) && !processList.Contains(node))
			{
				processList.Add(node);
			}
		}
	}

	void Update()
	{
		if (isFinished || HeroController.INSTANCE == null || HeroController.INSTANCE.isLoaded)
		{
			return;
		}
		// nodes begun during this frame wait for the next one
		updating.Clear();
		updating.AddRange(processList);
		for (int i = 0; i < updating.Count; i++)
		{
			LogicNode node = updating[i];
			if (node.isActive && processList.Contains(node))
			{
				node.DoUpdate(Time.time, Time.deltaTime);
			}
		}
		if (processList.Count == 0)
		{
			Finish();
		}
	}

	public void Finish()
	{
		if (isFinished)
		{
			return;
		}
		isFinished = true;
		LogicNode[] active = processList.ToArray();
		for (int i = 0; i < active.Length; i++)
		{
			active[i].ForceStop();
		}
		processList.Clear();
		HeroController.INSTANCE.MissionCompleted();
	}

	/// <summary>
	/// Whether an active node hands on to a node of that type.
	/// </summary>
	public bool IsNextType(Type type)
	{
		for (int i = 0; i < processList.Count; i++)
		{
			List<CConnection> conns = processList[i].outconnections;
			for (int j = 0; j < conns.Count; j++)
			{
				if (conns[j].to != null && type.IsInstanceOfType(conns[j].to))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Whether a zombie-born node is still to run: one reachable from the active nodes, or an active one still waiting.
	/// </summary>
	public bool IsZombieBornAhead()
	{
		List<LogicNode> seen = new List<LogicNode>(processList);
		for (int i = 0; i < seen.Count; i++)
		{
			LogicNode node = seen[i];
			if (node is ZombieBornNode && (i >= processList.Count || node.isWaiting))
			{
				return true;
			}
			AddTargets(node.outconnections, seen);
			AddTargets(node.outReverseconnections, seen);
		}
		return false;
	}

	private static void AddTargets(List<CConnection> conns, List<LogicNode> seen)
	{
		for (int i = 0; i < conns.Count; i++)
		{
			if (conns[i].to != null && !seen.Contains(conns[i].to))
			{
				seen.Add(conns[i].to);
			}
		}
	}

	/// <summary>
	/// A blank path connection for a boss's run-time path, from the pool FreeConnection fills.
	/// </summary>
	public RunTimePathConnection GetConnection()
	{
		return freeConnections.Count > 0 ? freeConnections.Pop() : new RunTimePathConnection();
	}

	public void FreeConnection(RunTimePathConnection connection)
	{
		if (freeConnections.Contains(connection))
		{
			return;
		}
		connection.from = null;
		connection.to = null;
		connection.next = null;
		connection.pre = null;
		connection.isJump = false;
		connection.isPathNormalUp = false;
		connection.haveObstacle = false;
		connection.searchIsDisabled = false;
		connection.isStopOnEnd = false;
		connection.distance = 0f;
		connection.realDistance = 0f;
		freeConnections.Push(connection);
	}
}
