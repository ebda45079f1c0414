// The start: plays Unity's part. Builds the factory scene, runs 20 seconds of frames, then scrolls and drags the camera.
using UnityEngine;

Factory.BuildScene();
CameraManager cameraManager = Factory.Camera();
Camera camera = cameraManager.GetComponent<Camera>();
Factory.Run(20);

Color panel = GameObject.Find("#FFFF00").GetComponent<UnityEngine.UI.Image>().color;
System.Console.WriteLine("Panel #FFFF00 is coloured " + ColorUtility.ToHtmlStringRGBA(panel));

System.Console.WriteLine("Camera size " + camera.orthographicSize + " at " + camera.transform.position);
Factory.Scroll(-0.1f, 0.2f);
System.Console.WriteLine("Scrolled down 10 frames: size " + camera.orthographicSize + " (limit " + cameraManager.orthographicSizeMax + ")");
Factory.Scroll(0.1f, 0.06f);
System.Console.WriteLine("Scrolled up 3 frames: size " + camera.orthographicSize);
Factory.Drag(new Vector3(400, 300), new Vector3(250, 300));
System.Console.WriteLine("Dragged 150 pixels left with the middle button: camera at " + camera.transform.position);
