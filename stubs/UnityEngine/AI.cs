// Stand-in for the Unity engine's navigation (NavMeshAgent, NavMeshPath; the code names them in
// UnityEngine). There is no baked mesh: the whole world is walkable, a path is the straight line to
// the destination, and an enabled agent on an active object moves its transform along it at its
// speed each frame (after Update and the coroutines), facing the way it goes, until it is within
// stoppingDistance.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class NavMeshPath
	{
		internal Vector3[] m_corners = new Vector3[0];
	}

	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float radius = 0.5f;
		public float stoppingDistance;
		public int avoidancePriority = 50;
		Vector3 m_destination;
		bool m_hasPath, m_stopped;

		/// <summary>The agents that have been given a path, moved by the frame.</summary>
		static readonly List<NavMeshAgent> s_agents = new List<NavMeshAgent>();
		static NavMeshAgent() { EngineLoop.AIUpdate += MoveAgents; }

		/// <summary>Placed on the mesh: the whole world is walkable, so any active, enabled agent.</summary>
		public bool isOnNavMesh { get { return enabled && !m_destroyed && gameObject.activeInHierarchy; } }
		/// <summary>Whether the agent still has a destination to reach.</summary>
		public bool hasPath { get { return m_hasPath; } }

		public bool SetDestination(Vector3 target)
		{
			if (!isOnNavMesh) return false;
			m_destination = target;
			m_hasPath = Vector3.Distance(transform.position, target) > stoppingDistance;
			if (m_hasPath && !s_agents.Contains(this)) s_agents.Add(this);
			return true;
		}
		public bool CalculatePath(Vector3 target, NavMeshPath path)
		{
			path.m_corners = new[] { transform.position, target };
			return isOnNavMesh;
		}
		public bool SetPath(NavMeshPath path)
		{
			return path.m_corners.Length > 0 && SetDestination(path.m_corners[path.m_corners.Length - 1]);
		}
		public void ResetPath() { m_hasPath = false; }
		/// <summary>Halts movement along the path, which is kept.</summary>
		public void Stop() { m_stopped = true; }
		public void Resume() { m_stopped = false; }
		/// <summary>Moves the transform by offset at once.</summary>
		public void Move(Vector3 offset)
		{
			if (isOnNavMesh) transform.position += offset;
		}
		/// <summary>Puts the agent at position, dropping its path.</summary>
		public bool Warp(Vector3 position)
		{
			transform.position = position;
			m_hasPath = false;
			return true;
		}

		static void MoveAgents()
		{
			foreach (NavMeshAgent agent in s_agents.ToArray())
			{
				if (agent.m_destroyed || !agent.m_hasPath) { s_agents.Remove(agent); continue; }
				if (!agent.m_stopped && agent.isOnNavMesh) agent.Step(Time.deltaTime);
			}
		}

		void Step(float dt)
		{
			Vector3 pos = transform.position, to = m_destination - pos;
			float dist = to.magnitude, travel = Math.Min(speed * dt, Math.Max(0f, dist - stoppingDistance));
			if (travel > 0f)
			{
				transform.position = pos + to / dist * travel;
				Vector3 flat = new Vector3(to.x, 0f, to.z);
				if (flat.sqrMagnitude > 1E-08f) transform.rotation = Quaternion.LookRotation(flat);
			}
			if (dist - travel <= stoppingDistance) m_hasPath = false;
		}
	}
}
