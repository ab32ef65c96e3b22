/*
 * Makes level lights pulse red while a manual toggle or world-event condition 16 holds. Load adds
 * the component and hooks Initialize to expedition start, which starts one coroutine per LG_Light.
 * Update flips the shared _manualActivation flag on key 8, and each coroutine reads it every
 * 0.04-second tick. When neither holds, the light's saved colour and intensity are restored and
 * its coroutine restarts after half a second.
 */
using System.Collections;
using BepInEx;
using BepInEx.Unity.IL2CPP;
using GTFO.API;
using LevelGeneration;
using UnityEngine;
using BepInEx.Logging;
using BepInEx.Unity.IL2CPP.Utils.Collections;

namespace MadnessLights;

[BepInPlugin("MadnessLights", "MadnessLights", "0.0.1")]
[BepInDependency("dev.gtfomodding.gtfo-api", BepInDependency.DependencyFlags.HardDependency)]
public class Plugin : BasePlugin {
    private class MadnessLights : MonoBehaviour {
        public bool _manualActivation;
        public ManualLogSource Log;

        public void Initialize() {
            foreach (var light in FindObjectsOfType<LG_Light>()) {
                CoroutineManager.StartCoroutine(SetLightIntensity(light).WrapToIl2Cpp(), null);
            }
        }
        
        void Start() {
            Log.LogInfo("Plugin is loaded!");
        }
        
        void Update() {
            if (Input.GetKeyDown(KeyCode.Alpha8))
            {
                _manualActivation = !_manualActivation;
                Log.LogInfo("flashing lights manual activation: " + (_manualActivation ? "enabled" : "disabled"));
            }
        }
        
        IEnumerator SetLightIntensity(LG_Light light) {
            var rising = true;
            var intensity = 0.02f;
            // Saved before the loop so the light can be put back once the pulsing stops.
            var intensityBefore = light.m_intensity;
            var colorBefore = light.m_color;
            while (_manualActivation | WorldEventManager.GetCondition(16)) {
                light.ChangeColor(Color.red);
                // Triangle wave: from 0.02, rising 0.003 per tick, it passes 0.1 after about 27
                // ticks, then jumps to 0.09 and falls until below 0.01.
                if (intensity > 0.1f && rising) {
                    rising = false;
                    intensity = 0.09f;
                }
                if (intensity < 0.01f && !rising) {
                    rising = true;
                }
                if (rising) {
                    intensity += 0.003f;
                }
                if (!rising) {
                    intensity -= 0.003f;
                }
                light.ChangeIntensity(intensity);
                yield return new WaitForSeconds(0.04f);
            }
            light.ChangeColor(colorBefore);
            light.ChangeIntensity(intensityBefore);
            yield return new WaitForSeconds(0.5f);
            // Restarting keeps polling, so the light pulses again whenever the condition returns.
            CoroutineManager.StartCoroutine(SetLightIntensity(light).WrapToIl2Cpp(), null);
        }
    }
    
    public override void Load() {
        var component = AddComponent<MadnessLights>();
        // Lights are looked up anew on each expedition start.
        EventAPI.OnExpeditionStarted += component.Initialize;
        component.Log = Log;
    }
}
