/*
 * Interface for Spine objects that have a parameterless Update method.
 */
namespace Spine {
	public interface IUpdatable {
		void Update ();
	}
}
