/*
 * Moves the parent object through uScript actions. Every Update event from the latest uScript
 * master calls the AddForce action on the owner with ForceMoveDirection. Once, on the owner's
 * uScriptStart event, it runs ImpulsVector through two multiply actions, writing each result back,
 * and then passes the final vector to AddForce in impulse mode. Unity lifecycle methods subscribe
 * and unsubscribe the relay handlers on uScript_Global and uScript_Update components, adding those
 * components when missing. SetParent must supply the owner before Start, because the start hooks
 * attach to parentGameObject there.
 */
using System;


using System.Collections.Generic;





using UnityEngine;

using uScriptCore = uScript_IComponentMethods;



[Serializable]

[NodePath("Graphs")]

[FriendlyNameAttribute("Untitled", "")]

public class testCoinsFlight_move : uScriptLogic

{

   private GameObject parentGameObject;

   private uScript_GUI thisScriptsOnGuiListener;

   /// <summary>
   /// Stays false until OnEnable or Start has run. While it is false, both sync methods re-read
   /// their targets and subscribe again. OnDisable resets it.
   /// </summary>
   private bool m_RegisteredForEvents = false;

   

   /// <summary>
   /// Copied from parentGameObject in SyncUnityHooks. It is both the source of the start events and
   /// the target of both AddForce calls.
   /// </summary>
   private GameObject owner_Connection_11 = null;

   [HideInInspector]

   public Vector3 ForceMoveDirection = new Vector3(0.0f, 0.0f, -1.0f );

   [HideInInspector]

   public float impulsPower = (float) 0.200000003;

   [HideInInspector]

   public float ImpulsTime = (float) 2;

   [HideInInspector]

   public Vector3 ImpulsVector = new Vector3(0.0f, 0.0f, 0.0f );

   uScriptAct_MultiplyVector3WithFloat logic_uScriptAct_MultiplyVector3WithFloat_uScriptAct_MultiplyVector3WithFloat_6 = new uScriptAct_MultiplyVector3WithFloat( );

   Vector3 logic_uScriptAct_MultiplyVector3WithFloat_targetVector3_6 = new Vector3( );

float logic_uScriptAct_MultiplyVector3WithFloat_targetFloat_6 = 0f;

   Vector3 logic_uScriptAct_MultiplyVector3WithFloat_Result_6;

   bool logic_uScriptAct_MultiplyVector3WithFloat_Out_6 = true;

GameObject logic_uScriptAct_AddForce_Target_14 = default(GameObject);

   uScriptAct_AddForce logic_uScriptAct_AddForce_uScriptAct_AddForce_14 = new uScriptAct_AddForce( );

   Vector3 logic_uScriptAct_AddForce_Force_14 = new Vector3( );

float logic_uScriptAct_AddForce_Scale_14 = (float)0;

bool logic_uScriptAct_AddForce_UseForceMode_14 = (bool)false;

ForceMode logic_uScriptAct_AddForce_ForceModeType_14 = ForceMode.Force;

bool logic_uScriptAct_AddForce_Out_14 = true;

GameObject logic_uScriptAct_AddForce_Target_15 = default(GameObject);

   uScriptAct_AddForce logic_uScriptAct_AddForce_uScriptAct_AddForce_15 = new uScriptAct_AddForce( );

   Vector3 logic_uScriptAct_AddForce_Force_15 = new Vector3( );

float logic_uScriptAct_AddForce_Scale_15 = (float)0;

   bool logic_uScriptAct_AddForce_UseForceMode_15 = (bool)true;

   ForceMode logic_uScriptAct_AddForce_ForceModeType_15 = ForceMode.Impulse;

   bool logic_uScriptAct_AddForce_Out_15 = true;

   uScriptAct_MultiplyVector3 logic_uScriptAct_MultiplyVector3_uScriptAct_MultiplyVector3_26 = new uScriptAct_MultiplyVector3( );

   /// <summary>
   /// Empty until Relay_In_26 fills it with the current ImpulsVector.
   /// </summary>
   Vector3[] logic_uScriptAct_MultiplyVector3_A_26 = new Vector3[] {};

/// <summary>
/// Fixed second operand (0.5, 0, 1) for the vector multiply.
/// </summary>
Vector3[] logic_uScriptAct_MultiplyVector3_B_26 = new Vector3[] {new Vector3( 0.5f, 0.0f, 1.0f )};

   Vector3 logic_uScriptAct_MultiplyVector3_Result_26;

   bool logic_uScriptAct_MultiplyVector3_Out_26 = true;

   /// <summary>
   /// The master object whose uScript_Update events drive the per-frame relays.
   /// </summary>
   GameObject event_UnityEngine_GameObject_Instance_4 = null;

   public testCoinsFlight_move()

    {}

	private void SyncUnityHooks()

	{

		SyncEventListeners();

		if (null == owner_Connection_11 || m_RegisteredForEvents == false)

		{

		   // If SetParent has not run yet this stays null and nothing is subscribed; a later call
		   // with the flag false tries again.
		   owner_Connection_11 = parentGameObject;

		   if (null != owner_Connection_11)

		   {

		      // Gets the component or adds it, so a handler always has a source to attach to.
		      uScript_Global r=(uScript_Global)owner_Connection_11.GetComponent<uScript_Global>();

		      if (null == r)

		         r = owner_Connection_11.AddComponent<uScript_Global>();

		      if (null != r)

		      {

		         r.uScriptStart += Instance_uScriptStart_10;

		         r.uScriptLateStart += Instance_uScriptLateStart_10;

		      }

		   }



		}



	}

	

	private void RegisterForUnityHooks()

	{

		SyncEventListeners();

		// Only acts once the owner is known. On a first OnEnable, which Unity calls before Start,
		// the owner is usually still null, so the start events are wired later in Start.
		if (m_RegisteredForEvents == false && null != owner_Connection_11)

		{

		   uScript_Global r=(uScript_Global)owner_Connection_11.GetComponent<uScript_Global>();

		   if (null == r)

		      r = owner_Connection_11.AddComponent<uScript_Global>();

		   if (null != r)

		   {

		      r.uScriptStart += Instance_uScriptStart_10;

		      r.uScriptLateStart += Instance_uScriptLateStart_10;

		   }

		}



	}

	

	private void SyncEventListeners()

	{

	   if (null == event_UnityEngine_GameObject_Instance_4 || m_RegisteredForEvents == false)

	   {

	      // Re-read on every sync that passes the check, so after a disable the handlers may
	      // attach to a newer master.
	      event_UnityEngine_GameObject_Instance_4 = uScript_MasterComponent.LatestMaster;

	      if (null != event_UnityEngine_GameObject_Instance_4)

	      {

	         uScript_Update r=(uScript_Update)event_UnityEngine_GameObject_Instance_4.GetComponent<uScript_Update>();

	         if (null == r)

	            r = event_UnityEngine_GameObject_Instance_4.AddComponent<uScript_Update>();

	         if (null != r)

	         {

	            r.OnUpdate += Instance_OnUpdate_4;

	            r.OnLateUpdate += Instance_OnLateUpdate_4;

	            r.OnFixedUpdate += Instance_OnFixedUpdate_4;

	         }

	      }

		}



	}

	

	private void UnregisterEventListeners()

	{

		// Removing a handler that was never added leaves the event unchanged, so this is harmless
		// after a partial registration.
		if (null != owner_Connection_11)

		{

		   uScript_Global component = (uScript_Global)owner_Connection_11.GetComponent<uScript_Global>();

		   if (null != component)

		   {

		      component.uScriptStart -= Instance_uScriptStart_10;

		      component.uScriptLateStart -= Instance_uScriptLateStart_10;

		   }

		}

		if (null != event_UnityEngine_GameObject_Instance_4)

		{

		   uScript_Update component = (uScript_Update)event_UnityEngine_GameObject_Instance_4.GetComponent<uScript_Update>();

		   if (null != component)

		   {

		      component.OnUpdate -= Instance_OnUpdate_4;

		      component.OnLateUpdate -= Instance_OnLateUpdate_4;

		      component.OnFixedUpdate -= Instance_OnFixedUpdate_4;

		   }

		}

	}

	

	/// <summary>
	/// The same object is handed to every action instance as well as stored as the future owner.
	/// </summary>
	public override void SetParent(GameObject g) 

	{

		parentGameObject = g;

      logic_uScriptAct_MultiplyVector3WithFloat_uScriptAct_MultiplyVector3WithFloat_6.SetParent(g);

      logic_uScriptAct_AddForce_uScriptAct_AddForce_14.SetParent(g);

      logic_uScriptAct_AddForce_uScriptAct_AddForce_15.SetParent(g);

      logic_uScriptAct_MultiplyVector3_uScriptAct_MultiplyVector3_26.SetParent(g);

      

	}

	

	public void Awake()

	{

	}



	public void Start()

	{

		SyncUnityHooks();

// Set after the sync, so the first sync still sees false and subscribes.
m_RegisteredForEvents = true;

	}



	public void OnEnable()

	{

		RegisterForUnityHooks();

m_RegisteredForEvents = true;

	}



	public void OnDisable()

	{

		UnregisterEventListeners();

// Cleared after unsubscribing, so the next OnEnable subscribes afresh.
m_RegisteredForEvents = false;

	}



	public void Update()

	{

		// With the flag true, this does work only while no master has been found, retrying every
		// frame until LatestMaster is non-null.
		SyncEventListeners();



	}



	public void OnDestroy()

	{

	}

	

   private void Instance_OnUpdate_4(object o, EventArgs e)

   {

      Relay_OnUpdate_4();

   }

   private void Instance_OnLateUpdate_4(object o, EventArgs e)

   {

      Relay_OnLateUpdate_4();

   }

   private void Instance_OnFixedUpdate_4(object o, EventArgs e)

   {

      Relay_OnFixedUpdate_4();

   }

   

   private void Instance_uScriptStart_10(object o, System.EventArgs e)

   {

      Relay_uScriptStart_10();

   }

   private void Instance_uScriptLateStart_10(object o, System.EventArgs e)

   {

      Relay_uScriptLateStart_10();

   }

   private void Relay_OnUpdate_4()

   {

      // Runs on every Update event, so the force along ForceMoveDirection is applied once per
      // frame.
      Relay_In_14();



   }

   private void Relay_OnLateUpdate_4()

   {

   }

   private void Relay_OnFixedUpdate_4()

   {

   }

   private void Relay_In_6()

{

logic_uScriptAct_MultiplyVector3WithFloat_targetVector3_6 = ImpulsVector;

   logic_uScriptAct_MultiplyVector3WithFloat_targetFloat_6 = impulsPower;

   logic_uScriptAct_MultiplyVector3WithFloat_uScriptAct_MultiplyVector3WithFloat_6.In(logic_uScriptAct_MultiplyVector3WithFloat_targetVector3_6, logic_uScriptAct_MultiplyVector3WithFloat_targetFloat_6, out logic_uScriptAct_MultiplyVector3WithFloat_Result_6);

// The result overwrites ImpulsVector, so a second uScriptStart would start from the already
// changed vector instead of the inspector value.
ImpulsVector = (Vector3) logic_uScriptAct_MultiplyVector3WithFloat_Result_6;

   bool test_0 = logic_uScriptAct_MultiplyVector3WithFloat_uScriptAct_MultiplyVector3WithFloat_6.Out;

   // The chain goes on only when the action reports Out true; otherwise no impulse is applied.
   if ( test_0 == true )

   {

   Relay_In_26();

   }



}

   private void Relay_uScriptStart_10()

   {

   Relay_In_6();

   }

   private void Relay_uScriptLateStart_10()

   {

   }

   private void Relay_In_14()

{

logic_uScriptAct_AddForce_Target_14 = owner_Connection_11;

   // With the default ForceMoveDirection of (0, 0, -1), this pushes along negative Z each frame.
   // UseForceMode is false here.
   logic_uScriptAct_AddForce_Force_14 = ForceMoveDirection;

   logic_uScriptAct_AddForce_uScriptAct_AddForce_14.In(logic_uScriptAct_AddForce_Target_14, logic_uScriptAct_AddForce_Force_14, logic_uScriptAct_AddForce_Scale_14, logic_uScriptAct_AddForce_UseForceMode_14, logic_uScriptAct_AddForce_ForceModeType_14);

}

private void Relay_In_15()

{

logic_uScriptAct_AddForce_Target_15 = owner_Connection_11;

   // Unlike Relay_In_14, this call enables ForceMode.Impulse and reads ImpulsVector after both
   // multiplies.
   logic_uScriptAct_AddForce_Force_15 = ImpulsVector;

   logic_uScriptAct_AddForce_uScriptAct_AddForce_15.In(logic_uScriptAct_AddForce_Target_15, logic_uScriptAct_AddForce_Force_15, logic_uScriptAct_AddForce_Scale_15, logic_uScriptAct_AddForce_UseForceMode_15, logic_uScriptAct_AddForce_ForceModeType_15);

}

private void Relay_In_26()

{

List<Vector3> logic_uScriptAct_MultiplyVector3_A_26_temp = new List<Vector3>();

   // The multiply action takes arrays, so the single vector is wrapped as a one-element array.
   logic_uScriptAct_MultiplyVector3_A_26_temp.Add((Vector3) ImpulsVector);

   logic_uScriptAct_MultiplyVector3_A_26 = logic_uScriptAct_MultiplyVector3_A_26_temp.ToArray();

   logic_uScriptAct_MultiplyVector3_uScriptAct_MultiplyVector3_26.In(logic_uScriptAct_MultiplyVector3_A_26, logic_uScriptAct_MultiplyVector3_B_26, out logic_uScriptAct_MultiplyVector3_Result_26);

// Written back so that Relay_In_15 picks up the final vector from ImpulsVector.
ImpulsVector = (Vector3) logic_uScriptAct_MultiplyVector3_Result_26;

   bool test_0 = logic_uScriptAct_MultiplyVector3_uScriptAct_MultiplyVector3_26.Out;

   if ( test_0 == true )

   {

   Relay_In_15();

   }



}



}
