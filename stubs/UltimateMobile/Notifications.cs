// Stand-in for Ultimate Mobile's local notifications: written from the scripts' calls, not from the vendor's source.
using UnityEngine;

public class UM_NotificationController : SA_Singleton<UM_NotificationController> {
	// Ids go on across runs (counter in PlayerPrefs), as on a device.
	public int ScheduleLocalNotification(string title, string message, int seconds) {
		int id = PlayerPrefs.GetInt("UM_NotificationLastId") + 1;
		PlayerPrefs.SetInt("UM_NotificationLastId", id);
		Debug.Log("Notification scheduled in " + seconds + " s: " + title + " - " + message);
		return id;
	}

	public void CancelLocalNotification(int id) {
		Debug.Log("Notification cancelled: " + id);
	}

	public void CancelAllLocalNotifications() {
		Debug.Log("Notifications cancelled: all");
	}
}
