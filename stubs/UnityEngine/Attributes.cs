// Stands in for Unity's script attributes; only RequireComponent and SerializeField change behaviour.
using System;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}

// Only named by `using` in the game.
namespace UnityEngine.Serialization {
	public sealed class FormerlySerializedAsAttribute : Attribute { }
}

namespace UnityEngine.Analytics {
	public enum AnalyticsResult { Ok }
}
