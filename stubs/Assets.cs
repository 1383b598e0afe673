// Stand-ins for the asset-store packages the scripts use: iTween (camera fade), DG.Tweening (named only
// by a using), SWS.splineMove (a small working path mover), bl_MiniMap and bl_MMCompass (minimap
// targets), RCC_Camera (car camera target) and Invector's vThirdPersonController (player health).
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
	// There is nothing to draw: the fade is kept as the amount last asked for, 0 clear to 1 black.
	public static float cameraFade;

	public static Hashtable Hash (params object[] args)
	{
		var table = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void CameraFadeAdd () { }

	public static void CameraFadeTo (Hashtable args) => cameraFade = Convert.ToSingle (args["amount"]);
}

public class bl_MiniMap : MonoBehaviour
{
	public GameObject m_Target;
}

public class bl_MMCompass : MonoBehaviour
{
	public Transform Target;
}

public class RCC_Camera : MonoBehaviour
{
	public GameObject playerCar;

	public void SetPlayerCar (GameObject player) => playerCar = player;
}

namespace DG.Tweening { }

namespace Invector.CharacterController
{
	public class vThirdPersonController : MonoBehaviour
	{
		public float currentHealth = 100;
	}
}

namespace SWS
{
	// Moves its object through its waypoints in order at speed units a second while moving.
	public class splineMove : MonoBehaviour
	{
		public Transform[] waypoints = new Transform[0];
		public float speed = 5;
		bool moving;
		int next;

		public void StartMove ()
		{
			next = 0;
			moving = true;
		}

		public void Stop ()
		{
			moving = false;
			next = 0;
		}

		public void Pause (float seconds) => moving = false;

		public void ChangeSpeed (float value) => speed = value;

		void Update ()
		{
			if (!moving || next >= waypoints.Length)
				return;
			transform.position = Vector3.MoveTowards (transform.position, waypoints[next].position, speed * Time.deltaTime);
			if (transform.position == waypoints[next].position)
				next++;
		}
	}
}
