/*
 * A perfect mode that runs automatic shooting for fastShootingTime seconds, and meanwhile reports
 * that the player can neither shoot nor be killed.
 */
using UnityEngine;

class FastShootingPerfectMode: IPerfectMode {
	private float fastShootingTime = 1f;

	public FastShootingPerfectMode(){ }

	public void doPerfect (){
		Player.instance.doAutomaticalShooting (fastShootingTime);
		// The stop delay is the shooting time plus 0.3, which is 1.3 seconds here.
		PerfectManager.instance.perfectModeStopThread (fastShootingTime + 0.3f);
	}

	public void stopPerfect (){
		PerfectManager.instance.perfectFinished ();
	}

	public void afterStopPerfect (){
		
	}

	public bool canPlayerShoot (){
		return false;
	}

	public bool canPlayerBeKilled (){
		return false;
	}
}
