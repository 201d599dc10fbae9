// Stand-in for the AdColony SDK's zone type enum, which src/ADCVideoZone.cs names; nothing runs it.
public enum ADCVideoZoneType
{
}
