/*
 * Declares Spine's transform-mode flags, an internal list of timeline kinds, and the Timeline
 * interface, whose Apply works on a skeleton from lastTime to time.
 */
using System;

namespace Spine {
	[Flags]
	public enum TransformMode : int {
		Normal = 0,
		/// <summary>
		/// The value 7 sets bits 1, 2 and 4, and NoScaleOrReflection, 6, sets bits 2 and 4.
		/// </summary>
		OnlyTranslation = 7,
		NoRotationOrReflection = 1,
		NoScale = 2,
		NoScaleOrReflection = 6
	}

    enum TimelineType {
		Rotate, Translate, Scale, Shear, Attachment, Color, Deform, Event, DrawOrder,
		IkConstraint, TransformConstraint,
		PathConstraintPosition, PathConstraintSpacing, PathConstraintMix,
		TwoColor
	}

	public interface Timeline {
		void Apply (Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha, MixPose pose, MixDirection direction);
		int PropertyId { get; }
	}
}
