// Stand-in for Ultimate Mobile's local notifications: written from the scripts' calls, not from the vendor's source.
using System.Collections.Generic;
using UnityEngine;

public class UM_NotificationController : SA_Singleton<UM_NotificationController> {
	// Pending notifications by id: "<seconds> s: <title> - <message>". Ids go on across runs (counter in PlayerPrefs), as on a device.
	public readonly Dictionary<int, string> scheduled = new Dictionary<int, string>();

	public int ScheduleLocalNotification(string title, string message, int seconds) {
		int id = PlayerPrefs.GetInt("UM_NotificationLastId") + 1;
		PlayerPrefs.SetInt("UM_NotificationLastId", id);
		scheduled[id] = seconds + " s: " + title + " - " + message;
		Debug.Log("Notification scheduled in " + seconds + " s: " + title + " - " + message);
		return id;
	}

	public void CancelLocalNotification(int id) {
		scheduled.Remove(id);
		Debug.Log("Notification cancelled: " + id);
	}

	public void CancelAllLocalNotifications() {
		scheduled.Clear();
		Debug.Log("Notifications cancelled: all");
	}
}
