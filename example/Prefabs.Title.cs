// The prefabs of the viewers' scenes, which those scenes reference: the viewer's character bodies.
using System.Collections.Generic;
using UnityEngine;

namespace Example
{
	public static partial class Prefabs
	{
		static readonly Dictionary<string, GameObject> s_viewerPrefabs = new Dictionary<string, GameObject>();

		static GameObject Viewer(string name, System.Func<GameObject> build)
		{
			GameObject prefab;
			if (!s_viewerPrefabs.TryGetValue(name, out prefab)) s_viewerPrefabs[name] = prefab = build();
			return prefab;
		}

		/// <summary>The prefab of the table at pathPrefix + the job's resource name.</summary>
		internal static GameObject JobPrefab(string pathPrefix, int job)
		{
			return (GameObject)Resources.Load(pathPrefix + s_jobs[job]);
		}

		/// <summary>The body of the character of that job (the job order of s_jobs), as the
		/// character viewer's scene holds it: the game's body, each attack and class skill motion
		/// in its three steps (prepare, action, end) whose speeds the viewer sets, each playing the
		/// skill's clip (the armours hold one clip a skill).</summary>
		internal static GameObject ViewerBody(int job)
		{
			string name = "char_" + s_jobs[job];
			return Viewer(name, () =>
			{
				GameObject body = Body(name);
				foreach (MotionStateInfo info in body.GetComponentsInChildren<MotionStateInfo>(true))
				{
					string parent = info.transform.parent.name;
					if (parent != "MotionStateInfosBaseSkill" && parent != "MotionStateInfosSkill") continue;
					string clip = info.m_motionDatas[0].m_aniName;
					info.m_motionDatas = new[] { new MotionData { m_aniName = clip }, new MotionData { m_aniName = clip }, new MotionData { m_aniName = clip } };
				}
				return body;
			});
		}
	}
}
