using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using System.Windows;

namespace Garmelia.Robot.Model
{
    /// <summary>
    /// 发送记录信息
    /// </summary>
    public class ChatDetailInfoModel : INotifyPropertyChanged
    {
        /// <summary>
        /// TagNameList and NameList start as empty lists, TagNameListStr as an empty string and
        /// Intervals as an empty array, so a new instance holds no null collections. SendTime and
        /// MessageInfo start null. Count is the total to send and SendCount the number sent so far.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 任务ID
        /// </summary>
        public int JobId { get; set; }
        /// <summary>
        /// 标签 
        /// </summary>
        public string TagNameListStr { get; set; }= string.Empty;

        /// <summary>
        /// 标签
        /// </summary>
        public List<string> TagNameList { get; set; } = new List<string>();
        /// <summary>
        /// 已经发送的昵称列表 发送过之后 将昵称加入到此列表中
        /// </summary>
        public List<string> NameList { get; set; } = new List<string>();
        /// <summary>
        /// 消息发送总数量
        /// </summary>
        public int SendCount { get; set; }

        /// <summary>
        /// 需要发送的总数量
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// 发送状态(0:未执行 1:执行中 2:完成 3:暂停 )
        /// </summary>
        public int Status { get; set; } 
        /// <summary>
        /// 设置间隔时间 每发送完成一次 等待的n时间--单位s
        /// </summary>
        public int[] Intervals { get; set; } = new int[0];
        /// <summary>
        /// 定时发送 如果设置了时间--状态默认为未开始等待时间执行满足改时间启动发送
        /// </summary>
        public DateTime? SendTime { get; set; }
        /// <summary>
        /// 消息信息
        /// </summary>
        public MessageInfo MessageInfo { get; set; }
    }
    /// <summary>
    /// 消息信息
    /// </summary>
    public class MessageInfo
    {
        /// <summary>
        /// 发送的内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 发送的图片地址列表
        /// </summary>
        public List<string> ImgUrlList { get; set; }
        /// <summary>
        /// 需要发送的图片数量
        /// </summary>
        public int ImgCount { get; set; }
    }
}
