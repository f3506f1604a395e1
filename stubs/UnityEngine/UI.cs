// Stands in for the Unity engine's UI: a slider or toggle calls its listeners when its value changes.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Selectable<T> : Behaviour {
		T current;
		public bool interactable = true;
		public event Action<T> onValueChanged;

		protected T Value {
			get => current;
			set {
				if (!EqualityComparer<T>.Default.Equals(current, value)) {
					current = value;
					onValueChanged?.Invoke(value);
				}
			}
		}
	}

	public class Slider : Selectable<float> {
		public float value { get => Value; set => Value = value; }
	}

	public class Toggle : Selectable<bool> {
		public bool isOn { get => Value; set => Value = value; }
	}
}
