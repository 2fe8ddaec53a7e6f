/*
 * Schedules local notifications only when schedule_push_notifications is 1. The finish-page
 * reminder fires a day later and cancels the previous one through the id kept in PlayerPrefs.
 * New-pages notices go out one per release batch, at that batch's day offset.
 */
using UnityEngine;

public static class PushNotifier {
	// Kept in PlayerPrefs so that a later start still replaces the pending reminder.
	private static string reminderIdKey = "pushReminderId";
	private static int secondsPerDay = 24 * 60 * 60;

	public static void ScheduleNotificationFinishColoringPage() {
		if(SettingsIni.iniSettings.schedule_push_notifications != 1) {
			return;
		}
		UM_NotificationController notifications = UM_NotificationController.instance;
		if(PlayerPrefs.HasKey(reminderIdKey)) {
			notifications.CancelLocalNotification(PlayerPrefs.GetInt(reminderIdKey));
		}
		int id = notifications.ScheduleLocalNotification(SettingsLocale.PushTitle, SettingsLocale.PushText1, secondsPerDay);
		PlayerPrefs.SetInt(reminderIdKey, id);
	}

	public static void ScheduleNewColoringPagesAvailable() {
		if(SettingsIni.iniSettings.schedule_push_notifications != 1) {
			return;
		}
		foreach(int days in SettingsTheme.DaysBeforeReleaseBatchOffColoringPages.Values) {
			// Example: a batch 7 days out is scheduled 7 × 86400 = 604800 seconds ahead.
			UM_NotificationController.instance.ScheduleLocalNotification(SettingsLocale.PushTitle, SettingsLocale.PushTextNew, days * secondsPerDay);
		}
	}
}
