/*
 * Shared declarations with no logic of their own: enums, delegates and interfaces spread over the
 * global namespace and several named ones, used by game, ad and service code elsewhere. The using
 * aliases let uScriptCondition stand for bool and uScriptCore for uScript_IComponentMethods in
 * this file. Most enums here take implicit values in declaration order, so inserting or reordering
 * a member changes the integer of every later member.
 */
using System;


using System.Collections.Generic;





using UnityEngine;



using uScriptCondition = System.Boolean;

using uScriptCore = uScript_IComponentMethods;





public enum MegaRepeatMode { Loop, Clamp, PingPong }



public enum MegaShapeEase { Linear, Sine }



public enum MeshShapeType { Fill, Tube, Box, Ribbon }

public enum MegaScatterMode { Density, Count }

public enum MegaRGB { Red, Green, Blue, Alpha }



public enum MegaScatterScaleMode { XYZ, XY, XZ, YZ }

public enum MegaHandleType { Position, Free }

public enum MegaAxis { X, Y, Z }



namespace AnimationOrTween

{
	/// <summary>
	/// Reverse and Forward are each other's negation and Toggle is zero, so negating the int value
	/// of one direction gives the other.
	/// </summary>
	public enum Direction

	{

		Reverse = -1,

		Toggle = 0,

		Forward = 1,

	}



	public enum EnableCondition

	{

		DoNothing = 0,

		EnableThenPlay = 1,

		IgnoreDisabledState = 2,

	}



	/// <summary>
	/// Uses the same -1/0/1 values as Direction, with the sign matching Reverse and Forward.
	/// </summary>
	public enum DisableCondition

	{

		DisableAfterReverse = -1,

		DoNotDisable = 0,

		DisableAfterForward = 1,

	}

}



namespace AudienceNetwork

{

	/// <summary>
	/// Each ad format gets the same four shapes: public callbacks take nothing or an error string,
	/// and internal External variants add an int uniqueId ahead of those arguments.
	/// </summary>
	public delegate void FBAdViewBridgeCallback();



	public delegate void FBAdViewBridgeErrorCallback(string error);



	internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);



	internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);



	public delegate void FBInterstitialAdBridgeCallback();



	public delegate void FBInterstitialAdBridgeErrorCallback(string error);



	internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);



	internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);



	public delegate void FBNativeAdBridgeCallback();



	public delegate void FBNativeAdBridgeErrorCallback(string error);



	internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);



	internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);



	public delegate void FBRewardedVideoAdBridgeCallback();



	public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);



	internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);



	internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);

}



namespace AudienceNetwork

{
	internal interface IAdSettingsBridge

	{
		void addTestDevice(string deviceID);



		void setUrlPrefix(string urlPrefix);
	}



}



namespace AudienceNetwork

{

	public enum AdPosition

	{

		CUSTOM = 0,



		TOP = 1,



		BOTTOM = 2,

	}



	public enum AdSize

	{

		BANNER_HEIGHT_50 = 0,



		BANNER_HEIGHT_90 = 1,



		RECTANGLE_HEIGHT_250 = 2,

	}



	/// <summary>
	/// Shares its name with GoogleMobileAds.Api.NativeAdType, so code that sees both namespaces
	/// must qualify the name.
	/// </summary>
	internal enum NativeAdType

	{

		NativeAd = 0,



		NativeBannerAd = 1,

	}

}



namespace Com.Google.Android.Gms.Common.Api

{
	public interface Result
	{
		Com.Google.Android.Gms.Common.Api.Status getStatus();
	}

	/// <summary>
	/// R is limited to Result types, so onResult can always call getStatus on its argument.
	/// </summary>
	public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result

	{

		void onResult(R arg_Result_1);

	}

}



namespace GoogleMobileAds.Common

{

	/// <summary>
	/// Outcomes of LoadAd arrive through the two events rather than a return value.
	/// </summary>
	public interface IAdLoaderClient

	{

		event System.EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;



		event System.EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;



		void LoadAd(GoogleMobileAds.Api.AdRequest request);

	}

}



namespace GoogleMobileAds.Api

{

	public enum Gender

	{

		Unknown = 0,



		Male = 1,



		Female = 2,

	}

}



namespace GoogleMobileAds.Api

{

	public enum NativeAdType

	{

		CustomTemplate = 0,

	}

}



namespace Com.Google.Android.Gms.Games.Stats

{

	public interface Stats

	{
		/// <summary>
		/// Returns a pending result wrapping the load outcome instead of the stats themselves.
		/// </summary>
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, System.Boolean arg_bool_2);
	}

}



namespace Com.Google.Android.Gms.Games.Stats

{

	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result

	{

		PlayerStats getPlayerStats();

	}

}



/// <summary>
/// TurretAction has extra members, so shared names differ in value: StartBoss is 3 here but 4 in
/// TurretAction.
/// </summary>
public enum TurretsAction { Activate, DeActivate, StopBoss, StartBoss }

public enum TurretAction { Activate, DeActivate, StopBoss, StopBossCenter, StartBoss, Pause }

public enum WagonAction { Activate, DeActivate }

public enum TrainAction { Start, Battle, Boss, End }



/// <summary>
/// As a struct with no initializer, a default MegaTriList has tris set to null.
/// </summary>
public struct MegaTriList

{

	public int[] tris;

}



public struct MegaScatterInst

{

	public Vector3 p;

	public float r;

}








/// <summary>
/// Seventeen members numbered 0 to 16 by position, for example BuyShip2 is 8 and UpdateMod is 16.
/// </summary>
public enum CrystalShopOpen  {Direct, EnergyBuy, CoinsShop, ForgeSkip ,BuyShip1, Revive, MissionSkipFinal, ForgeWork, BuyShip2, Boost, MissionSkipStart, FinalEnergyLow,
	SurvivalFinalEnergyLow, StartEnergyLow, SurvivalStartEnergyLow, BoxShop, UpdateMod}






/// <summary>
/// The bool reports whether the show succeeded.
/// </summary>
public delegate void AdsShow(bool Success);
