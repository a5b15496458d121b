/// <summary>
/// Notification permission states; NotDetermined is zero, so it is the default value.
/// </summary>
public enum OSNotificationPermission {
    NotDetermined,
    Denied,
    Authorized
}
