/*
 * Marital status values for a user profile; single is zero and the default.
 */
namespace FyberPlugin {
    public enum UserMaritalStatus
    {
	    single,
	    relationship,
	    married,
	    divorced,
	    engaged
    }
}
