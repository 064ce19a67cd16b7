// Stands in for the TJ SDK's TJ.DevKit.EventType: the ad callbacks' kinds
namespace TJ.DevKit
{
    public enum EventType { 发放奖励, 没有广告 }
}
