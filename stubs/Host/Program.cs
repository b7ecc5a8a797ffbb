// The start: does the Unity host's part for the first scene and no more. It creates the object that
// runs LoadSave, drives frames of 1/60 s until LoadSave asks for a scene, prints that scene's name and
// exits 0. The save folder is UNITY_PERSISTENT_DATA_PATH (or the first argument).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

if (args.Length > 0) Application.persistentDataPath = args[0];
Console.WriteLine("Save folder: " + Application.persistentDataPath);
string loaded = null;
SceneManager.sceneLoaded += (scene, mode) => loaded = scene.name;
new GameObject("LoadSave").AddComponent<LoadSave>();
for (int frame = 0; loaded == null && frame < 60 * 60; frame++) Engine.Step(1f / 60);
Console.WriteLine("Scene: " + (loaded ?? "none"));
return loaded == null ? 1 : 0;
