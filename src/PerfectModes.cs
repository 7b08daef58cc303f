/*
 * Implements two perfect modes and the rig that drops obstacle slices. DestroyObstacleMode freezes
 * the current block's outer rings, ends the player's shooting, and sends the frozen particles to
 * the ring. When the particles arrive it hands the block's groups to
 * PerfectManager.doGravityEffect. FreezePerfectMode sends the same particles, then fills every
 * outer obstacle over 0.3 s and asks PerfectManager to stop the mode. Its stopPerfect and
 * afterStopPerfect then un-fill the obstacles and resume rotation. PerfectModeGravityDropper
 * reparents slices under itself and launches them with a random push.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

class DestroyObstacleMode : IPerfectMode
{
    /// <summary>
    /// This flag is false while the particles are in flight, so canPlayerShoot blocks new shots for
    /// those 0.4 s.
    /// </summary>
    bool playerCanShoot = true;
    public DestroyObstacleMode()
    {
    }

    public void doPerfect()
    {
        BlockController bc = GameManager.instance.getCurrentBlockController();
        if (bc != null)
        {
            bc.outerCircle.StopRotation();

            // outerCircleType1 is handled only when Values.CiftEngelActiveStatus is set. The same
            // check guards every other use of it in this file.
            if (Values.CiftEngelActiveStatus)
                bc.outerCircleType1.StopRotation();


            // Ends any burst in progress before the flag blocks further shooting.
            Player.instance.doPerfectShootClicked();
            playerCanShoot = false;
            PerfectManager.instance.frozenParticleSystem.transform.position = Player.instance.transform.position;
            PerfectManager.instance.frozenParticleSystem.gameObject.SetActive(true);
            PerfectManager.instance.frozenParticleSystem.Play();

            // The particles fly for 0.4 s to x 0, 0.2 below the player, at the depth of halka.
            // Only on arrival is shooting allowed again and the gravity effect started.
            PerfectManager.instance.frozenParticleSystem.transform.DOMove(new Vector3(0, (Player.instance.transform.position.y - 0.2f), bc.halka.transform.position.z), 0.4f, false).OnComplete(() =>
            {
                playerCanShoot = true;
                PerfectManager.instance.frozenParticleSystem.gameObject.SetActive(false);
                PerfectManager.instance.doGravityEffect(bc.transform.position, PerfectManager.instance.getGroupListForBlockController(bc));
            });
        }

    }
    public void stopPerfect()
    {
    }
    public void afterStopPerfect()
    {
    }
    public bool canPlayerShoot()
    {
        return playerCanShoot;
    }
    public bool canPlayerBeKilled()
    {
        return false;
    }
}

class FreezePerfectMode : IPerfectMode
{
    float fillUpTime = 0.3f;
    float deFillTime = 1f;
    float freezingTime = 1f;
    public FreezePerfectMode()
    {
    }

    public void doPerfect()
    {
        BlockController bc = GameManager.instance.getCurrentBlockController();
        if (bc != null)
        {
            bc.outerCircle.StopRotation();

            if (Values.CiftEngelActiveStatus)
                bc.outerCircleType1.StopRotation();

            PerfectManager.instance.frozenParticleSystem.transform.position = Player.instance.transform.position;
            PerfectManager.instance.frozenParticleSystem.gameObject.SetActive(true);
            PerfectManager.instance.frozenParticleSystem.Play();

            PerfectManager.instance.frozenParticleSystem.transform.DOMove(new Vector3(0, (Player.instance.transform.position.y - 0.2f), bc.halka.transform.position.z), 0.4f, false).OnComplete(() =>
            {
                PerfectManager.instance.frozenParticleSystem.gameObject.SetActive(false);

                // Each child of the ring is expected to carry a TimeFillForOuterObstacles, which
                // fills over fillUpTime.
                foreach (Transform obj in bc.outerCircle.transform)
                {
                    obj.GetComponent<TimeFillForOuterObstacles>().StartFill(fillUpTime);
                }

                if (Values.CiftEngelActiveStatus)
                {
                    foreach (Transform obj in bc.outerCircleType1.transform)
                    {
                        obj.GetComponent<TimeFillForOuterObstacles>().StartFill(fillUpTime);
                    }
                }

                // Asks PerfectManager to stop the mode three fill times later: 0.3 × 3 = 0.9 s.
                PerfectManager.instance.perfectModeStopThread(fillUpTime * 3);
            });
        }
    }
    /// <summary>
    /// Un-fills the obstacles over deFillTime and has PerfectManager finish the mode after that
    /// same 1 s. Nothing happens if there is no block or no outer ring.
    /// </summary>
    public void stopPerfect()
    {
        BlockController bc = GameManager.instance.getCurrentBlockController();
        if (bc != null && bc.outerCircle != null)
        {
            foreach (Transform obj in bc.outerCircle.transform)
            {
                obj.GetComponent<TimeFillForOuterObstacles>().startDeFill(deFillTime);
            }

            if (Values.CiftEngelActiveStatus)
            {
                foreach (Transform obj in bc.outerCircleType1.transform)
                {
                    obj.GetComponent<TimeFillForOuterObstacles>().startDeFill(deFillTime);
                }
            }



            PerfectManager.instance.perfectFinishedDelayly(deFillTime);
        }
    }
    public void afterStopPerfect()
    {
        BlockController bc = GameManager.instance.getCurrentBlockController();
        if (bc != null)
        {
            // Resumes the rotation that doPerfect stopped.
            bc.outerCircle.continueRotation();
        }
        if (Values.CiftEngelActiveStatus && bc != null)
            bc.outerCircleType1.continueRotation();
    }
    public bool canPlayerShoot()
    {
        return true;
    }
    public bool canPlayerBeKilled()
    {
        return false;
    }
}

/// <summary>
/// Each dropper is a physics body that carries one set of slices: startDropping launches it, and
/// releaseChildren returns the slices.
/// </summary>
public class PerfectModeGravityDropper : MonoBehaviour
{
    public void releaseChildren()
    {
        // Puts each slice back to its original position and hides it, so it can be reused.
        foreach (DroppingObstacleSlice slice in transform.GetComponentsInChildren<DroppingObstacleSlice>())
        {
            if (slice != null)
            {
                slice.resetToOriginalPosition();
                slice.gameObject.SetActive(false);
            }
        }
    }

    public void startDropping(Vector3 newPos, List<DroppingObstacleSlice> children)
    {
        transform.position = newPos;
        float angle = 0f;
        // The slices become children so they fall with this rigidbody. The z angles are summed for
        // the average below.
        foreach (DroppingObstacleSlice obj in children)
        {
            angle += obj.transform.eulerAngles.z;
            obj.transform.parent = transform;
        }
        angle /= children.Count;

        GetComponent<Rigidbody>().useGravity = true;
        // Pushes the body right when the mean z angle is above 180, otherwise left. For example,
        // slices at 200 and 240 give a mean of 220, so the push is +x. With integer Random.Range
        // the push is 50–79 sideways and 100–149 upward.
        GetComponent<Rigidbody>().AddForce(new Vector3(Random.Range(50, 80) * ((angle > 180) ? 1 : -1), Random.Range(100, 150), 0));
    }
}
