/*
 * Declares integer codes and small types shared with native platform, ads, billing and social
 * calls. Members with explicit values have to keep them, because received integers are cast
 * straight to these enums; reordering or renumbering would map them to the wrong members.
 */
using UnityEngine;

/// <summary>
/// Status codes fall into two ranges: the general codes from 0 up to 0x0F, and the app state codes
/// from 2000.
/// </summary>
public enum GP_AppStateStatusCodes
{
		// Enum values from GamesStatusCodes
		STATUS_OK = 0x0,
		STATUS_INTERNAL_ERROR = 0x00000001,
		STATUS_CLIENT_RECONNECT_REQUIRED = 0x00000002,
		STATUS_NETWORK_ERROR_STALE_DATA = 0x00000003,
		STATUS_NETWORK_ERROR_NO_DATA = 0x00000004,
		STATUS_NETWORK_ERROR_OPERATION_DEFERRED = 0x00000005,
		STATUS_NETWORK_ERROR_OPERATION_FAILED = 0x00000006,
		STATUS_DEVELOPER_ERROR = 0x00000007,
		STATUS_INTERRUPTED = 0x0000000E,
		STATUS_TIMEOUT = 0x0000000F,

		// Enum values from AppStateStatusCodes
		STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
		STATUS_WRITE_SIZE_EXCEEDED = 2001,
		STATUS_STATE_KEY_NOT_FOUND = 2002,
		STATUS_STATE_KEY_LIMIT_EXCEEDED = 2003
}

/// <summary>
/// RESULT_OK is -1 and RESULT_CANCELED is 0, so a default-valued variable reads as canceled, not
/// OK.
/// </summary>
public enum GP_GamesActivityResultCodes {
		//enum values from FragmentActivity 
		RESULT_OK = -1,
		RESULT_CANCELED = 0,
		RESULT_FIRST_USER = 1,

		//enum values from GamesActifivity 
		RESULT_RECONNECT_REQUIRED = 10001,
		RESULT_SIGN_IN_FAILED = 10002,
		RESULT_LICENSE_FAILED = 10003,
		RESULT_APP_MISCONFIGURED = 10004,
		RESULT_LEFT_ROOM = 10005,
		RESULT_NETWORK_FAILURE = 10006,
		RESULT_SEND_REQUEST_FAILED = 10007,
		RESULT_INVALID_ROOM = 10008

}

/// <summary>
/// Values run from unlocked (0) to hidden (2), so a lower number means a more visible achievement.
/// </summary>
public enum GPAchievementState {

		//enum values from Achievements.AchievementState 

		/**
         * Indicates that this achievement is unlocked. Calling
         * {@link Achievements#unlock} changes an achievement to this state, and
         * future {@code loadAchievements} calls will indicate an achievement is
         * unlocked.
         */
		STATE_UNLOCKED = 0,

		/**
         * Indicates that this achievement is revealed, and can be unlocked.
         * Achievements that are neither incremental nor event-based default to
         * this state. Calling {@link Achievements#reveal} changes an achievement
         * to this state, and future {@code loadAchievements} calls will indicate
         * an achievement is revealed.
         */
		STATE_REVEALED = 1,

		/**
         * Indicates that this achievement is completely hidden.
         */
		STATE_HIDDEN = 2,

}

/**
 * The status of a multiplayer room or participant in a multiplayer room.
 * This can be set for rooms through
 * {@link RoomUpdateListener#onRoomCreated},
 * and it can be set for participants through
 * {@link RoomStatusUpdateListener#onPeerInvitedToRoom}.
 *
 * @hide
 */
public enum GPConnectionState {

		//enum values from Room.Status

		/**
             * A status constant. Indicates that the room or participant is unconfigured.
             */
		STATE_UNCONFIGURED = 0,

		/**
             * A status constant. Indicates that the room or participant is disconnected.
             */
		STATE_DISCONNECTED = 1,

		/**
             * A status constant. Indicates that the room or participant is connecting.
             */
		STATE_CONNECTING = 2,

		/**
             * A status constant. Indicates that the room or participant is connected.
             */
		STATE_CONNECTED = 3,
}

/**
 * The type of a multiplayer invitation.
 *
 * @hide
 */
public enum GP_InvitationType {

		//enum values from Multiplayer.InvitationType

		INVITATION_TYPE_REAL_TIME = 0,

		/// <summary>
		/// Only two invitation kinds exist: 0 and 1.
		/// </summary>
		INVITATION_TYPE_TURN_BASED = 1,

}

/// <summary>
/// Uses the same values as the first three members of GP_GamesActivityResultCodes, so a code can be
/// cast between the two.
/// </summary>
public enum AdroidActivityResultCodes {
		//enum values from Activity 

		RESULT_OK = -1,
		RESULT_CANCELED = 0,
		RESULT_FIRST_USER = 1
}
    
/// <summary>
/// A format index where 0 means JPG.
/// </summary>
public enum AndroidCameraImageFormat {
	JPG = 0,
	PNG = 1
}

/// <summary>
/// No explicit values, so JANUARY is 0 and DECEMBER is 11.
/// </summary>
public enum AndroidMonth {
	JANUARY,
	FEBRUARY,
	MARCH,
	APRIL,
	MAY,
	JUNE,
	JULY,
	AUGUST,
	SEPTEMBER,
	OCTOBER,
	NOVEMBER,
	DECEMBER
}

/// <summary>
/// Implicit values 0 to 5 in the declared order; inserting a member shifts every later one.
/// </summary>
public enum AndroidDialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}

/// <summary>
/// Numbering starts at 1, so default(GADBannerSize) is 0, which is not a named size.
/// </summary>
public enum GADBannerSize {
	BANNER = 1,
	SMART_BANNER = 2,
	FULL_BANNER = 3,
	LEADERBOARD = 4,
	MEDIUM_RECTANGLE = 5
}

/// <summary>
/// 0 means success; any other value is a failure kind.
/// </summary>
public enum GADInAppResolution {
	RESOLUTION_SUCCESS = 0,
	RESOLUTION_FAILURE = 1,
	RESOLUTION_INVALID_PRODUCT = 2,
	RESOLUTION_CANCELLED = 3
}

/// <summary>
/// Ordered from most to least detailed, so a numeric comparison can filter by level.
/// </summary>
public enum GPLogLevel {
	VERBOSE = 0,
	INFO = 1, 
	WARNING = 2,
	ERROR = 3
}

/// <summary>
/// Starts at 1, so the default value 0 is not a named request type.
/// </summary>
public enum GPGameRequestType {
	
	TYPE_GIFT = 1, 
	TYPE_WISH = 2
}

public enum GPCollectionType {
	GLOBAL, 
	FRIENDS
}

/// <summary>
/// Implicit values 0 to 2, from the shortest time span to the longest.
/// </summary>
public enum GPBoardTimeSpan {
	TODAY,
	WEEK,
	ALL_TIME
}

public enum GPAchievementType {
	
	TYPE_STANDARD = 0,
	TYPE_INCREMENTAL = 1
}

/// <summary>
/// Event kinds numbered from 1; 0 is left unnamed.
/// </summary>
public enum AN_SoomlaEventType {
	SOOMLA_EVENT_STARTED = 1,
	SOOMLA_EVENT_FINISHED = 2,
	SOOMLA_EVENT_CNACELED = 3,
	SOOMLA_EVENT_FAILED = 4
}


/// <summary>
/// Provider ids start at 1, so a default value names no provider.
/// </summary>
public enum AN_SoomlaSocialProvider {
	FACEBOOK = 1,
	TWITTER = 2,
	GOOGLE = 3,
	INSTAGRAM = 4
}

public enum FB_AppRequestState {
	Pending = 0,
	Deleted = 1,
}

/// <summary>
/// 0 is not named, so an unset gender stays distinct from both members.
/// </summary>
public enum FB_Gender {
	Male = 1,
	Female = 2,
}

public enum FB_HttpMethod {
	GET = 0,
	POST = 1,
	DELETE = 2,
}

public enum FB_PermissionStatus {
	Granted = 0,
	Declined = 1,
}

/// <summary>
/// The member names are lowercase, so ToString returns lowercase words.
/// </summary>
public enum FB_ProfileImageSize {
	large = 0,
	normal = 1,
	small = 2,
	square = 3,
}

/// <summary>
/// Undefined is 3, not 0, so a default value reads as Send.
/// </summary>
public enum FB_RequestActionType {
	Send = 0,
	AskFor = 1,
	Turn = 2,
	Undefined =3
}

public enum AN_InAppType {
	Consumable = 0,
	NonConsumable = 1,
	Subscription = 2,
}

/// <summary>
/// Granted is 0 and denied is -1, so the default value counts as granted.
/// </summary>
public enum AN_PermissionState  {
	PERMISSION_GRANTED = 0, 	
	PERMISSION_DENIED = -1
}


public enum AN_CameraCaptureType {
	Thumbnail,
	FullSizePhoto
}

/// <summary>
/// Marked serializable so the result can be stored in serialized fields.
/// </summary>
[System.Serializable]
public enum AN_LicenseRequestResult {

	//enum values from Policy

	/** Response indicating the server says this app is licensed. */
	RESULT_LICENSED = 0x0,

	/**
	 * Response from Market asking Google Play to retry a license check (likely
	 * because Google Play is still being updated)
	 */
	RESULT_RETRY = 0x1,

	/** Response indicating the server says this app is not licensed. */
	RESULT_NOT_LICENSED = 0x2,

	/** There is already a license check in progress */
	ERROR_CHECK_IN_PROGRESS = 0x3,

	/** Package name is invalid? */
	ERROR_INVALID_PACKAGE_NAME = 0x4,

	/** The public key for the app is invalid */
	ERROR_INVALID_PUBLIC_KEY = 0x5,

	/** App is missing the permission to talk to Google Play. */
	ERROR_MISSING_PERMISSION = 0x6,

	/** UID cannot match requested package name ? */
	ERROR_NON_MATCHING_UID = 0x7,

	/** App must be managed by Google Play */
	ERROR_NOT_MARKET_MANAGED = 0x8,

	/** Something unknown went wrong */
	ERROR_UNKNOWN = 0x9
}
/// <summary>
/// Implicit values 0 to 2 in the declared order.
/// </summary>
public enum AN_PushNotificationService {
	Google,
	OneSignal,
	Parse
}


/// <summary>
/// A value type holding a name, a score and a picture; a default instance has a null name and
/// picture and a score of 0.
/// </summary>
public struct FacebookFace   {
	public string Name;
	public float Score;
	public Texture2D ProfilePicture;
}
    
public enum AN_PlusBtnAnnotation {
	ANNOTATION_NONE = 0,
	ANNOTATION_BUBBLE = 1,
	ANNOTATION_INLINE = 2
}

public enum AN_PlusBtnSize {
	SIZE_SMALL = 0,
	SIZE_MEDIUM = 1,
	SIZE_TALL = 2,
	SIZE_STANDARD = 3
}
/// <summary>
/// Yes is 0, so default(AN_Bool) is Yes.
/// </summary>
public enum AN_Bool {Yes, No}
