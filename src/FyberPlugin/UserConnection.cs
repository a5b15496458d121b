/*
 * User connection type values, wifi or three_g; wifi is zero.
 */
namespace FyberPlugin {
    public enum UserConnection
    {
	    wifi, 
	    three_g
    }
}
