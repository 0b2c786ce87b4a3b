// Stand-in for Unity's Standard Assets: the cross-platform input's virtual axes and the rigidbody
// first-person controller, which here moves its object by the Horizontal and Vertical axes each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput {
	public static class CrossPlatformInputManager {
		static Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

		public class VirtualAxis {
			internal readonly string name;
			internal float value;
			public VirtualAxis(string name) { this.name = name; }
			public void Update(float value) { this.value = value; }
			public void Remove() { axes.Remove(name); }
		}

		public static void RegisterVirtualAxis(VirtualAxis axis) {
			if (axes.ContainsKey(axis.name)) throw new InvalidOperationException("There is already a virtual axis named " + axis.name + " registered.");
			axes.Add(axis.name, axis);
		}

		public static float GetAxis(string name) => axes.TryGetValue(name, out var axis) ? axis.value : 0;
	}
}

namespace UnityStandardAssets.Characters.FirstPerson {
	public class RigidbodyFirstPersonController : MonoBehaviour {
		public float speed = 4;
		/// <summary>On the ground plane, y = 0.</summary>
		public bool Grounded => transform.position.y <= 0;

		void Update() {
			var axis = new Vector3(CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal"), 0, CrossPlatformInput.CrossPlatformInputManager.GetAxis("Vertical"));
			transform.position = transform.position + axis * (speed * Time.deltaTime);
		}
	}
}
