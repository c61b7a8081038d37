/*
 * Lists appointment kinds; an uninitialised value of this type is Other (0), not NotSet (-1).
 */
namespace Obbezo.Xam.SM.Models.Objects {
	public enum AppointmentType {
		NotSet = -1,
		Other = 0,
		Work = 1,
		Travel = 2,
	}
}
