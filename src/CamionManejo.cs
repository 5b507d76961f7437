/*
 * Drives the truck from the on-screen controls. Each physics step reads the accelerator, brake,
 * gear lever and steering wheel and turns them into motor torque, brake torque and steering on the
 * wheel colliders. Engine RPM, derived from the front wheels and the current gear ratio, drives
 * automatic gear changes and the engine sound pitch. Resting inside the WinPoint trigger asks the
 * LevelManager for a win, and a collision with anything but the ground or trailer plays a crash
 * sound and, outside free mode, ends the level.
 */
using System;
using UnityEngine;

[Serializable]
public class CamionManejo : MonoBehaviour{
    public LevelManager levelManager;
    public Transform CenterOfMass;
    public RotableGui volante;
    public PedalAcelerador pedalAcelerador;
    public PedalFreno pedalFreno;
    public PalancaCambios palancaCambios;
    public WheelCollider FrontLeftWheel;
    public WheelCollider FrontRightWheel;
    public WheelCollider MiddleLeftWheel;
    public WheelCollider MiddleRightWheel;
    public bool free_mode = false;
	public AudioClip CrashSound;
	public float[] GearRatio;
	public int CurrentGear;
	public int MaxSpeedFwd = 6;
	public int MaxSpeedRev = 3;
	public float EngineTorque = 230.0f;
	public float MaxEngineRPM = 3000.0f;
	public float MinEngineRPM = 1000.0f;
	public float BrakeTorque = 1000.0f;
	private float EngineRPM;
	public bool AttachedTrailer;
	
	public void Start() {
		rigidbody.centerOfMass = CenterOfMass.localPosition;
	}

	public void FixedUpdate() {
		// Average front-wheel rpm times the current ratio; rpm 100 and 120 with ratio 20 give 110
		// × 20 = 2200.
		EngineRPM = (FrontLeftWheel.rpm + FrontRightWheel.rpm) / 2 * GearRatio[CurrentGear];
		ShiftGears();
		// Pitch is 1 at rest and rises with RPM; at 1500 of a 3000 maximum it is 1.5, and it is
		// capped at 2.
		audio.pitch = Mathf.Abs(EngineRPM / MaxEngineRPM) + 1.0f;
		if(audio.pitch > 2.0f) audio.pitch = 2.0f;

		//avanzar
		if (palancaCambios.palancaReversa == false){
			// Only the middle wheels are driven. forward is 0 or 1, so the torque is either none
			// or EngineTorque divided by the current ratio, for example 230 / 2 = 115.
			MiddleLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * pedalAcelerador.forward;
			MiddleRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * pedalAcelerador.forward;
	        // Above MaxSpeedFwd units per second the drive torque is cut rather than braked, which
	        // caps speed.
	        if (rigidbody.velocity.magnitude > MaxSpeedFwd){
					MiddleLeftWheel.motorTorque = 0.0f;
					MiddleRightWheel.motorTorque = 0.0f;
			}
		}
		//retroceder
		if (palancaCambios.palancaReversa == true){
			// Reverse applies the same torque negated, with its own lower cap, MaxSpeedRev.
			MiddleLeftWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * pedalAcelerador.forward * -1;
			MiddleRightWheel.motorTorque = EngineTorque / GearRatio[CurrentGear] * pedalAcelerador.forward * -1;
			if (rigidbody.velocity.magnitude > MaxSpeedRev){
				MiddleLeftWheel.motorTorque = 0.0f;
				MiddleRightWheel.motorTorque = 0.0f;
			}
		}

		//frenos
		MiddleLeftWheel.brakeTorque = BrakeTorque * pedalFreno.brake;
		MiddleRightWheel.brakeTorque = BrakeTorque * pedalFreno.brake;
		// si el carro está en movimiento y el jugador no está presionando gas o freno, es necesario presionar el freno, de lo contrario, el carro se
		// sigue moviendo en cámara lenta
		if(pedalAcelerador.forward == 0 && pedalFreno.brake == 0){
			MiddleLeftWheel.brakeTorque = 50;
			MiddleRightWheel.brakeTorque = 50;
		}

		//volante
        FrontLeftWheel.steerAngle = -volante.angle/5;
        FrontRightWheel.steerAngle = -volante.angle/5;

		//si el juego ha finalizado, se aplican los frenos
        if (LevelManager.gameEnded) {
            // Set last so it overrides both pedal braking and the idle brake once the level has
            // ended.
            MiddleLeftWheel.brakeTorque = BrakeTorque;
            MiddleRightWheel.brakeTorque = BrakeTorque;
        }
	}

	/// <summary>
	/// Shifts only when RPM leaves the band between MinEngineRPM and MaxEngineRPM, judged on the
	/// left front wheel alone. Above it, the lowest-index gear whose ratio keeps rpm under the
	/// maximum is chosen; below it, the highest-index gear that keeps rpm over the minimum. If no
	/// gear qualifies, the current gear stays.
	/// </summary>
	public void ShiftGears() {
		if (EngineRPM >= MaxEngineRPM) {
			int AppropriateGear = CurrentGear;

			for (int i = 0; i < GearRatio.Length; i ++ ) {
				if (FrontLeftWheel.rpm * GearRatio[i] < MaxEngineRPM ) {
					AppropriateGear = i;
					break;
				}
			}

			CurrentGear = AppropriateGear;
		}

		if (EngineRPM <= MinEngineRPM) {
			int AppropriateGear = CurrentGear;
			
			for (int j = (GearRatio.Length-1); j >= 0; j -- ) {
				if (FrontLeftWheel.rpm * GearRatio[j] > MinEngineRPM ) {
					AppropriateGear = j;
					break;
				}
			}
			
			CurrentGear = AppropriateGear;
		}
	}

	public void OnTriggerStay(Collider other){
        // A win needs the truck almost stopped (under 0.001), the level still running and, when
        // the level requires it, the trailer attached. OnTriggerStay fires every physics step, so
        // coming to a stop later inside the zone still wins.
        if(other.name == "WinPoint"){
            if (rigidbody.velocity.magnitude < 0.001f && LevelManager.gameEnded == false) {
                if(levelManager.requireTrailerToWin) {
                    if(AttachedTrailer){
                        levelManager.Win();
                    } else {
                        return;
                    }
                } else {
                    levelManager.Win();
                }
            }
        }
	}

	public void OnCollisionEnter(Collision collision){
        // Objects named Ground or Acoplado are ignored. Any other contact plays the crash sound,
        // and it ends the level only when the level is still running and free_mode is off.
        if (collision.collider.name != "Ground" && collision.collider.name != "Acoplado" && LevelManager.gameEnded == false && free_mode == false){
            audio.PlayOneShot(CrashSound);
			levelManager.GameOver("Oh no, you have crashed!");
        } else if(collision.collider.name != "Ground" && collision.collider.name != "Acoplado"){
            audio.PlayOneShot(CrashSound);
		}
	}
}
