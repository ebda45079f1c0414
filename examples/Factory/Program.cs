// The start: plays Unity's part. Builds the factory scene, runs 20 seconds of frames, then scrolls and drags the camera.
using UnityEngine;

Factory.BuildScene();
CameraManager cameraManager = Factory.Camera();
Camera camera = cameraManager.GetComponent<Camera>();
Factory.Run(20);

Color panel = GameObject.Find("#FFFF00").GetComponent<UnityEngine.UI.Image>().color;
System.Console.WriteLine("Panel #FFFF00 is coloured " + ColorUtility.ToHtmlStringRGBA(panel));

System.Console.WriteLine("Camera size " + camera.orthographicSize + " at " + camera.transform.position);
Input.axes["Mouse ScrollWheel"] = -0.1f;
Factory.Run(0.2f);
System.Console.WriteLine("Scrolled down 10 frames: size " + camera.orthographicSize + " (limit " + cameraManager.orthographicSizeMax + ")");
Input.axes["Mouse ScrollWheel"] = 0.1f;
Factory.Run(0.06f);
Input.axes["Mouse ScrollWheel"] = 0;
System.Console.WriteLine("Scrolled up 3 frames: size " + camera.orthographicSize);

Input.mousePosition = new Vector3(400, 300);
Input.mouseButtons[2] = true;
Factory.Run(0.02f);
Input.mousePosition = new Vector3(250, 300);
Factory.Run(0.1f);
Input.mouseButtons[2] = false;
Factory.Run(0.02f);
System.Console.WriteLine("Dragged 150 pixels left with the middle button: camera at " + camera.transform.position);
