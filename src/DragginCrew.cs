/*
 * Sends two NavMesh agents out to fetch creep corpses lying within a radius of this object and
 * carry them to a drop point. CreepDied and DeadCreepRemoved keep corpsesToCollect sorted
 * nearest-first and call CheckForActions, which hands corpses to agents by setting target and
 * state. Update then moves each agent through its states: on reaching its target it parents the
 * corpse to itself and heads for bringCorpsesHere, and on arrival it unparents the target, calls
 * GotDragged on the carried corpses and returns to its spawn. The static level and
 * closenessToPickUp are raised by upgradeLevel and set speed, radius, cart capacity and vehicle
 * models; Update does nothing until Init has run.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class DragginCrew : MonoBehaviour {
	/// <summary>
	/// Static so upgradeLevel can change it. Init reads index 0 of the persistent table, and
	/// upgradeLevel reads index level before incrementing, so at level L the threshold comes from
	/// index L-1.
	/// </summary>
	public static float closenessToPickUp = 1.1f;
	public enum CrewManState { Idle, MovingToChicken, MovingToPigCow, ReturningToSlaughterzone };


	/// <summary>
	/// Update returns at once while this is false, so Init must be called first.
	/// </summary>
	[System.NonSerialized]
	public bool initialized = false;
	
	public NavMeshAgent agent1, agent2;
	public Animation animation1, animation2;
	public CrewManState cms1 = CrewManState.Idle;
	public CrewManState cms2 = CrewManState.Idle;
	public CreepMesh target1;
	public CreepMesh target2;
	public Transform bringCorpsesHere;
	public Transform crewManSpawn1;
	public Transform crewManSpawn2;
	public CircleLineRenderer draggerCircleLineRenderer;
	/// <summary>
	/// Corpses still waiting to be fetched. collectedCorpses1 and collectedCorpses2 hold what each
	/// agent is carrying; roomLeft counts them against cart capacity.
	/// </summary>
	public List<CreepMesh> corpsesToCollect = new List<CreepMesh>();
	public List<CreepMesh> collectedCorpses1 = new List<CreepMesh>();
	public List<CreepMesh> collectedCorpses2 = new List<CreepMesh>();
	
	public GameObject vehicleGroup1;
	public GameObject vehicleLvl1_1;
	public GameObject vehicleLvl2_1;
	public GameObject vehicleGroup2;
	public GameObject vehicleLvl1_2;
	public GameObject vehicleLvl2_2;
	
	/// <summary>
	/// Static and shared by all instances; 0 means the crew is not yet hired, and upgrades stop at
	/// 3.
	/// </summary>
	public static int level;

	/// <summary>
	/// Looping engine sounds; a null handle means that loop is not playing, which goIdle and
	/// goDrive use to start each loop only once.
	/// </summary>
	PlaySoundResult driveSound1, idleSound1, driveSound2, idleSound2;
	
	public void Init() {
		agent1.transform.parent.gameObject.SetActive(true);
		
		//just to make sure!
		agent1.SetDestination(crewManSpawn1.position);
		agent2.SetDestination(crewManSpawn2.position);
		
		// Clearing both states keeps CheckForActions from seeing stale assignments from a previous
		// run.
		cms1 = cms2 = CrewManState.Idle;
		
		initialized = true;
		level = 1;			
		
		agent1.speed = getMoveSpeed();
		agent2.speed = agent1.speed;
		
		hideInfo();
		
		vehicleGroup1.SetActive(false);
		vehicleGroup2.SetActive(false);
		
		closenessToPickUp = PersistentData.data.draggerClosenessToPickUpLevel[0];

		GameManager.instance.hiredHandsBought++;
	}
	
	void Update () {
		if (initialized == false) return;
		
		// Below a timescale of 0.3 both agents are disabled so they halt; they are re-enabled on
		// the first frame back above it.
		if (Time.timeScale < 0.3f) {
			agent1.enabled = false;
			agent2.enabled = false;
			return;
		}
		
		agent1.enabled = true;
		agent2.enabled = true;
		
		// Speed is recomputed every frame so an upgrade takes effect without calling Init again.
		agent1.speed = getMoveSpeed();
		agent2.speed = agent1.speed;
		
		if (level > 1) {
			// A shared target left over from a level-1 two-man carry is given to agent 1 alone.
			// Its MovingToPigCow state becomes MovingToChicken so it is handled by the
			// single-agent branch below.
			if (target1 != null && target2 != null && target1 == target2) {
				target2 = null;
				cms2 = CrewManState.Idle;
				if (cms1 == CrewManState.MovingToPigCow) {
					cms1 = CrewManState.MovingToChicken;
				}
			}
			
			if (cms1 == CrewManState.Idle) {
				// The idle engine sound starts only once an idle agent is within 0.2 units of its
				// spawn.
				float dist = agent1.transform.position.XZDist(crewManSpawn1.position);
				if (dist < 0.2f) {
					goIdle1();
				}
			}
			if (cms2 == CrewManState.Idle) {
				float dist = agent2.transform.position.XZDist(crewManSpawn2.position);
				if (dist < 0.2f) {
					goIdle2();
				}
			}
		}
		
		// The two-man carry used at level 1 for non-chicken corpses. Both agents must be within
		// closenessToPickUp + 0.5; with 1.1 that is 1.6. Until then, an agent already within 0.95
		// × 1.1 = 1.045 is held in place to wait for the other.
		if (target1 != null && target2 != null && target1 == target2) {
			if (cms1 == CrewManState.MovingToPigCow && cms2 == CrewManState.MovingToPigCow) {
				float dist1 = agent1.transform.position.XZDist(target1.transform.position);
				float dist2 = agent2.transform.position.XZDist(target2.transform.position);
				float localClosenessToPickUp = closenessToPickUp+0.5f;
				if (dist1 < localClosenessToPickUp && dist2 < localClosenessToPickUp) {
					cms2 = CrewManState.ReturningToSlaughterzone;
					cms1 = cms2;
					agent1.SetDestination(bringCorpsesHere.position);
					agent2.SetDestination(bringCorpsesHere.position);

                    // The corpse is parented to agent 1 only and recorded only in
                    // collectedCorpses1, so delivery below checks agent 1's distance alone.
                    target1.MyParent.parent = agent1.transform;

                    target1.myCreep.creepState = CreepState.Draggin;
                    collectedCorpses1.Add(target1);
                } else if (dist1 < closenessToPickUp*0.95f) {
					agent1.SetDestination(agent1.transform.position);
				} else if (dist2 < closenessToPickUp*0.95f) {
					agent2.SetDestination(agent2.transform.position);
				}
			} else if (cms1 == CrewManState.ReturningToSlaughterzone && cms2 == CrewManState.ReturningToSlaughterzone && target1 == target2) {
				if (agent1.transform.position.XZDist(bringCorpsesHere.position) < closenessToPickUp+0.5f) {
					target1.MyParent.parent = null;

					for (int i = 0; i < collectedCorpses1.Count; i++) {
						// Removal runs before the null check, so an entry whose corpse was
						// destroyed still leaves corpsesToCollect.
						corpsesToCollect.Remove(collectedCorpses1[i]);
						if (collectedCorpses1[i] == null) {
							continue;
						}
						// isDupe tells the creep whether its main mesh or its duplicate was
						// delivered.
						collectedCorpses1[i].myCreep.GotDragged(collectedCorpses1[i].isDupe);
					}
					collectedCorpses1.Clear();
					
                    target1 = null;
					target2 = null;
					cms1 = cms2 = CrewManState.Idle;
					agent1.SetDestination(crewManSpawn1.position);
					agent2.SetDestination(crewManSpawn2.position);
				}
			}
		} else {
			// Each agent is advanced on its own here. At level above 1 the drive sound is kept
			// running while it moves.
			if (target1 != null) {
				if (cms1 == CrewManState.MovingToChicken) {
					if (level > 1) {
						goDrive1();
					}
					// Picking up switches the agent straight to returning; any extra capacity is
					// filled by CheckForActions redirecting it while it returns.
					if (agent1.transform.position.XZDist(target1.transform.position) < closenessToPickUp) {
						target1.MyParent.parent = agent1.transform;
						agent1.SetDestination(bringCorpsesHere.position);
						cms1 = CrewManState.ReturningToSlaughterzone;

                        target1.myCreep.creepState = CreepState.Draggin;
                        collectedCorpses1.Add(target1);
                    }
				} else if (cms1 == CrewManState.ReturningToSlaughterzone) {
					if (level > 1) {
						goDrive1();
					}
					if (agent1.transform.position.XZDist(bringCorpsesHere.position) < closenessToPickUp) {
						// Only the current target is unparented, but every corpse accumulated in
						// collectedCorpses1 during this trip is handed over.
						target1.MyParent.parent = null;

						for (int i = 0; i < collectedCorpses1.Count; i++) {
							corpsesToCollect.Remove(collectedCorpses1[i]);
							if (collectedCorpses1[i] == null) {
								continue;
							}
							collectedCorpses1[i].myCreep.GotDragged(collectedCorpses1[i].isDupe);
						}
						collectedCorpses1.Clear();
						
						target1 = null;
						cms1 = CrewManState.Idle;
						agent1.SetDestination(crewManSpawn1.position);
					}
				}
			}
			
			if (target2 != null) {
				if (cms2 == CrewManState.MovingToChicken) {
					if (level > 1) {
						goDrive2();
					}
					if (agent2.transform.position.XZDist(target2.transform.position) < closenessToPickUp) {
						target2.MyParent.parent = agent2.transform;
						agent2.SetDestination(bringCorpsesHere.position);
						cms2 = CrewManState.ReturningToSlaughterzone;

                        target2.myCreep.creepState = CreepState.Draggin;
                        collectedCorpses2.Add(target2);
                    }
				} else if (cms2 == CrewManState.ReturningToSlaughterzone) {
					if (level > 1) {
						goDrive2();
					}
					if (agent2.transform.position.XZDist(bringCorpsesHere.position) < closenessToPickUp) {
						target2.MyParent.parent = null;

						for (int i = 0; i < collectedCorpses2.Count; i++) {
							corpsesToCollect.Remove(collectedCorpses2[i]);
							if (collectedCorpses2[i] == null) {
								continue;
							}
							collectedCorpses2[i].myCreep.GotDragged(collectedCorpses2[i].isDupe);
						}
						collectedCorpses2.Clear();
						
						target2 = null;
						cms2 = CrewManState.Idle;
						agent2.SetDestination(crewManSpawn2.position);
					}
				}
			}
			
			// New assignments are made only in this branch, so a two-man carry in progress is
			// never interrupted.
			CheckForActions();
		}

		// Every tenth frame each destination is re-derived from its state, so agents follow
		// corpses that move and recover if a path was dropped. In MovingToPigCow both targets are
		// the same corpse, so agent 2 can steer by target1.
		if (Time.frameCount % 10 == 0 && agent1.enabled) {
            if (cms1 == CrewManState.Idle) {
                agent1.SetDestination(crewManSpawn1.position);
            } else if (cms1 == CrewManState.MovingToChicken) {
                agent1.SetDestination(target1.transform.position);
            } else if (cms1 == CrewManState.MovingToPigCow) {
                agent1.SetDestination(target1.transform.position);
            } else {
                agent1.SetDestination(bringCorpsesHere.position);
            }            
            if (cms2 == CrewManState.Idle) {
                agent2.SetDestination(crewManSpawn2.position);
            } else if (cms2 == CrewManState.MovingToChicken) {
                agent2.SetDestination(target2.transform.position);
            } else if (cms2 == CrewManState.MovingToPigCow) {
                agent2.SetDestination(target1.transform.position);
            } else {
                agent2.SetDestination(bringCorpsesHere.position);
            }
        }
    }
	
	/// <summary>
	/// Scans corpsesToCollect nearest-first and skips corpses already delivered (main meshes
	/// checked by corpseDragged, duplicates by dupeDragged) or already targeted. A chicken goes to
	/// whichever agent with room is closer; at exactly equal distance neither is assigned. When
	/// neither agent has room for a chicken the scan stops, leaving later corpses for the next
	/// call. A non-chicken at level 1 needs both agents idle and sends them together. Above level 1
	/// it goes to one agent with the MovingToChicken state, so one agent carries it alone.
	/// </summary>
	public void CheckForActions() {
		for (int i = 0; i < corpsesToCollect.Count; i++) {
			if ( !(corpsesToCollect[i].myCreep.corpseDragged && !corpsesToCollect[i].isDupe) && !(corpsesToCollect[i].myCreep.dupeDragged && corpsesToCollect[i].isDupe ) && corpsesToCollect[i] != target1 && corpsesToCollect[i] != target2) {
				float dist1 = agent1.transform.position.XZDist(corpsesToCollect[i].transform.position);
				float dist2 = agent2.transform.position.XZDist(corpsesToCollect[i].transform.position);
				
				if (corpsesToCollect[i].myCreep is CreepChicken) {
					bool hasRoom1 = hasRoomForChicken1();
					bool hasRoom2 = hasRoomForChicken2();
					
					if (hasRoom1 && hasRoom2) {
						if (dist1 < dist2) {
							cms1 = CrewManState.MovingToChicken;
							target1 = corpsesToCollect[i];
							agent1.SetDestination(corpsesToCollect[i].transform.position);
						} else if (dist2 < dist1) {
							cms2 = CrewManState.MovingToChicken;
							target2 = corpsesToCollect[i];
							agent2.SetDestination(corpsesToCollect[i].transform.position);
						}
					} else if (hasRoom1) {
						cms1 = CrewManState.MovingToChicken;
						target1 = corpsesToCollect[i];
						agent1.SetDestination(corpsesToCollect[i].transform.position);
					} else if (hasRoom2) {
						cms2 = CrewManState.MovingToChicken;
						target2 = corpsesToCollect[i];
						agent2.SetDestination(corpsesToCollect[i].transform.position);
					} else {
						return;
					}
				} else {
                    // The return ends the scan, since both agents are now busy.
                    if (level == 1 && cms1 == CrewManState.Idle && cms2 == CrewManState.Idle) {
						cms1 = cms2 = CrewManState.MovingToPigCow;
						target1 = corpsesToCollect[i];
						target2 = corpsesToCollect[i];
						agent1.SetDestination(corpsesToCollect[i].transform.position);
						agent2.SetDestination(corpsesToCollect[i].transform.position);

						return;
                    }
                    if (level > 1) {
                        bool hasRoom1 = hasRoomForPigCow1();
                        bool hasRoom2 = hasRoomForPigCow2();

                        if (hasRoom1 && hasRoom2) {
                            if (dist1 < dist2) {
                                cms1 = CrewManState.MovingToChicken;
                                target1 = corpsesToCollect[i];
                                agent1.SetDestination(corpsesToCollect[i].transform.position);
                            } else if (dist2 < dist1) {
                                cms2 = CrewManState.MovingToChicken;
                                target2 = corpsesToCollect[i];
                                agent2.SetDestination(corpsesToCollect[i].transform.position);
                            }
                        } else if (hasRoom1) {
                            cms1 = CrewManState.MovingToChicken;
                            target1 = corpsesToCollect[i];
                            agent1.SetDestination(corpsesToCollect[i].transform.position);
                        } else if (hasRoom2) {
                            cms2 = CrewManState.MovingToChicken;
                            target2 = corpsesToCollect[i];
                            agent2.SetDestination(corpsesToCollect[i].transform.position);
                        }
                    }
				}
			}
		}
	}
	
	void SortCreeps() {
		// Distances are measured from this component's position, not from either agent.
		corpsesToCollect.Sort(delegate(CreepMesh c1, CreepMesh c2) {
			return transform.position.XZDist(c1.transform.position).CompareTo(transform.position.XZDist(c2.transform.position));
		});
	}
	
	public void CreepDied(Creep corpse) {
		// Only corpses within the current radius are added. A duplicate mesh is added as a
		// separate entry, so the two can be fetched by different agents.
		if (transform.position.XZDist(corpse.transform.position) < getMaxRadius()) {
			corpsesToCollect.Add(corpse.mainMesh);
			if (corpse.hasDuplicate) {
				corpsesToCollect.Add(corpse.dupedMesh);
			}
		}
		// Sorting and assignment run even when nothing was added.
		SortCreeps();
		CheckForActions();
	}
	
	/// <summary>
	/// Removes a vanished creep's meshes from both carried lists. An agent whose target was this
	/// creep keeps returning if it still carries others, otherwise it goes idle. The periodic
	/// destination refresh in Update then sends it on.
	/// </summary>
	public void DeadCreepRemoved(Creep corpse) {
		if (collectedCorpses1.Contains(corpse.mainMesh)) { collectedCorpses1.Remove(corpse.mainMesh); }
		if (collectedCorpses1.Contains(corpse.dupedMesh)) { collectedCorpses1.Remove(corpse.dupedMesh); }
		if (collectedCorpses2.Contains(corpse.mainMesh)) { collectedCorpses2.Remove(corpse.mainMesh); }
		if (collectedCorpses2.Contains(corpse.dupedMesh)) { collectedCorpses2.Remove(corpse.dupedMesh); }
		
		if (target1 == corpse.mainMesh || target1 == corpse.dupedMesh) {
			target1 = null;
			if (collectedCorpses1.Count > 0) {
				cms1 = CrewManState.ReturningToSlaughterzone;
			} else {
				cms1 = CrewManState.Idle;
			}
		}
		if (target2 == corpse.mainMesh || target2 == corpse.dupedMesh) {
			target2 = null;
			if (collectedCorpses2.Count > 0) {
				cms2 = CrewManState.ReturningToSlaughterzone;
			} else {
				cms2 = CrewManState.Idle;
			}
		}
		
		corpsesToCollect.Remove(corpse.mainMesh);
		if (corpsesToCollect.Contains(corpse.dupedMesh)) {
			corpsesToCollect.Remove(corpse.dupedMesh);
		}
		SortCreeps();
		CheckForActions();
	}
	
	void OnDrawGizmosSelected() {
		if (Application.isPlaying) {
			FunkyEx.DrawCircle(transform.position, getMaxRadius());
		}
	}
	
	public float getMoveSpeed() {
		// Levels past the end of the table use its last entry. For example, with three entries,
		// level 4 reads index 2. The result is scaled by FleetFeet.
		if (level > PersistentData.data.draggerSpeedLevel.Length) {
			return PersistentData.data.FleetFeet * PersistentData.data.draggerSpeedLevel[PersistentData.data.draggerSpeedLevel.Length-1];
		}
		return PersistentData.data.FleetFeet * PersistentData.data.draggerSpeedLevel[level-1];
	}
	
	public float getMaxRadius() {
		// Uses >= where getMoveSpeed uses >, but both give the last entry when level equals the
		// table length.
		if (level >= PersistentData.data.draggerRadiusLevel.Length) {
			return PersistentData.data.draggerRadiusLevel[PersistentData.data.draggerRadiusLevel.Length - 1];
		}
		return PersistentData.data.draggerRadiusLevel[level-1];
	}
	
	public static void upgradeLevel() {
		// Level 0 means not hired, so the first call hires the crew instead of upgrading it. Calls
		// at level 3 do nothing.
		if (level == 0) {
			GameManager.instance.levelManager.slaughterhouse.InitializeDragginCrew();
			StatTracker.hireDragger();
		} else if (level < 3) {
			StatTracker.upgradeDragger();
			// Reads index level before the increment. Going from 1 to 2 reads index 1, matching
			// the index L-1 rule that Init starts at 0.
			closenessToPickUp = PersistentData.data.draggerClosenessToPickUpLevel[level];
			level++;
			GameManager.instance.levelManager.slaughterhouse.dragginCrew.updateModels();
			if (level == 3) {
				PizzaPrefs.SetInt("FullyUpgradedDragger", 1);
				AchievementManager.checkNewlyUnlockedAchievements();
			}
		}
	}
	
	//returns how many units can still fit in the cart
	public int roomLeft(List<CreepMesh> collectedCorpses) {
		int roomMax = 1;
		switch (level) {
		case 1:
			roomMax = 1;
			break;
		case 2:
			roomMax = 2;
			break;
		case 3:
			roomMax = 4;
			break;
		}
		int roomUsed = 0;
		for (int i = 0; i < collectedCorpses.Count; i++) {
			if (collectedCorpses [i].myCreep is CreepChicken) {
				roomUsed++;
			} else {
				roomUsed += 2;
			}
		}
		return roomMax - roomUsed;
	}
	
	public bool hasRoomForChicken1() {
		// An idle agent carries nothing, so it always has room. An agent already heading for a
		// corpse takes no second target; only a returning agent is checked against capacity.
		if (cms1 == CrewManState.Idle) {
			return true;
		}
		if (cms1 == CrewManState.MovingToPigCow || cms1 == CrewManState.MovingToChicken) {
			return false;
		}
		return roomLeft(collectedCorpses1) > 0;
	}
	
	public bool hasRoomForPigCow1() {
		// At level 1 capacity is 1, so the roomLeft test can never pass; non-chickens at that
		// level come only through the two-man path.
		if (cms1 == CrewManState.Idle && level > 1) {
			return true;
		}
		if (cms1 == CrewManState.MovingToPigCow || cms1 == CrewManState.MovingToChicken) {
			return false;
		}
		return roomLeft(collectedCorpses1) > 1;
	}
	
	public bool hasRoomForChicken2() {
		if (cms2 == CrewManState.Idle) {
			return true;
		}
		if (cms2 == CrewManState.MovingToPigCow || cms2 == CrewManState.MovingToChicken) {
			return false;
		}
		return roomLeft(collectedCorpses2) > 0;
	}
	
	public bool hasRoomForPigCow2() {
		if (cms2 == CrewManState.Idle && level > 1) {
			return true;
		}
		if (cms2 == CrewManState.MovingToPigCow || cms2 == CrewManState.MovingToChicken) {
			return false;
		}
		return roomLeft(collectedCorpses2) > 1;
	}

	
	public void showInfo() {
		draggerCircleLineRenderer.setRadius(getMaxRadius());
		draggerCircleLineRenderer.Show();
	}
	
	public void hideInfo() {
		draggerCircleLineRenderer.Hide();
	}
	
	void updateModels() {
		// Level 2 shows the first vehicle set, and level 3 swaps it for the second. Both hide the
		// walking animation objects.
		if (level == 1) {
			vehicleGroup1.SetActive(false);
			vehicleGroup2.SetActive(false);
		} else if (level == 2) {
			vehicleGroup1.SetActive(true);
			vehicleGroup2.SetActive(true);
			vehicleLvl1_1.SetActive(true);
			vehicleLvl1_2.SetActive(true);
			vehicleLvl2_1.SetActive(false);
			vehicleLvl2_2.SetActive(false);

			animation1.gameObject.SetActive(false);
			animation2.gameObject.SetActive(false);
			
			JalvazoAudio.PlayAndForget("DraggersForkliftStart", vehicleGroup1.transform.position);
			JalvazoAudio.PlayAndForget("DraggersForkliftStart", vehicleGroup2.transform.position);
		} else if (level == 3) {
			vehicleGroup1.SetActive(true);
			vehicleGroup2.SetActive(true);
			vehicleLvl1_1.SetActive(false);
			vehicleLvl1_2.SetActive(false);
			vehicleLvl2_1.SetActive(true);
			vehicleLvl2_2.SetActive(true);

			animation1.gameObject.SetActive(false);
			animation2.gameObject.SetActive(false);
		}
	}
	
	//sounds
	void goIdle1() {
		if (idleSound1 == null) {
			idleSound1 = JalvazoAudio.PlayFollow("DraggersForkliftIdle", transform);
		}
		if (driveSound1 != null && driveSound1.ActingVariation != null) {
			driveSound1.ActingVariation.Stop(false);
			driveSound1 = null;
		}
	}
	void goDrive1() {
		if (driveSound1 == null) {
			driveSound1 = JalvazoAudio.PlayFollow("DraggersForkliftDrive", transform);
		}
		if (idleSound1 != null && idleSound1.ActingVariation != null) {
			idleSound1.ActingVariation.Stop(false);
			idleSound1 = null;
		}
	}
	void goIdle2() {
		if (idleSound2 == null) {
			idleSound2 = JalvazoAudio.PlayFollow("DraggersForkliftIdle", transform);
		}
		if (driveSound2 != null && driveSound2.ActingVariation != null) {
			driveSound2.ActingVariation.Stop(false);
			driveSound2 = null;
		}
	}
	void goDrive2() {
		if (driveSound2 == null) {
			driveSound2 = JalvazoAudio.PlayFollow("DraggersForkliftDrive", transform);
		}
		if (idleSound2 != null && idleSound2.ActingVariation != null) {
			idleSound2.ActingVariation.Stop(false);
			idleSound2 = null;
		}
	}
	
	void OnDestroy() {
		// Stops every sound attached to this transform, including the followed engine loops.
		MasterAudio.StopAllSoundsOfTransform(transform);
	}
}
