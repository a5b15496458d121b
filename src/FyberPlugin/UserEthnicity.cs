/*
 * Ethnicity values for a user profile, named in lowercase with underscores.
 */
namespace FyberPlugin {
    public enum UserEthnicity
    {
	    asian, 
	    black,
	    hispanic,
	    indian, 
	    middle_eastern, 
	    native_american, 
	    pacific_islander,
	    white,
	    other
    }
}
