// Stand-in for the Google VR SDK's GvrViewer: only the headset trigger, which the host sets for
// one frame (Engine clears it at the end of the frame).
public class GvrViewer
{
    public static GvrViewer Instance { get; } = new GvrViewer();
    public bool Triggered;
}
