/*
 * Gender values for a user profile: male, female or other.
 */
namespace FyberPlugin {
    public enum UserGender
    {
	    male, 
	    female, 
	    other
    }
}
