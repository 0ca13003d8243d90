using System;
using UnityEngine;

// The start: builds the scene, then plays it from the commands typed on standard input.
Sahne.Kur();
Komutcu komutcu = new Komutcu();
string satir;
while (!Host.QuitRequested && (satir = Console.ReadLine()) != null) komutcu.Calistir(satir);
// As Unity writes PlayerPrefs when the application quits.
PlayerPrefs.Save();
