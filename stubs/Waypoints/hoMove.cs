// Stand-in for the waypoint movement package: hoMove moves its object along a PathManager's waypoints and sends each waypoint's messages.
using System;
using System.Collections.Generic;
using UnityEngine;

public class PathManager : MonoBehaviour
{
    public Transform[] waypoints;
}

[Serializable]
public class MessageOptions
{
    public enum ValueType { None, Object }

    public List<string> message = new List<string> { "" };
    public List<ValueType> type = new List<ValueType> { ValueType.None };
    public List<UnityEngine.Object> obj = new List<UnityEngine.Object> { null };
}

public class hoMove : MonoBehaviour
{
    public class Tween
    {
        public float timeScale = 1;
    }

    public PathManager pathContainer;
    public float speed = 5;
    public bool orientToPath;
    // Added to every waypoint's position.
    public Vector3 sizeToAdd;
    // The messages sent on reaching each waypoint, one entry a waypoint.
    public List<MessageOptions> _messages = new List<MessageOptions>();
    [NonSerialized] public Tween tween = new Tween();

    int next = -1;

    public void SetPath(PathManager path)
    {
        pathContainer = path;
        StartMove();
    }

    public void StartMove()
    {
        initMassage();
        next = 0;
    }

    public void initMassage()
    {
        int count = pathContainer.waypoints.Length;
        while (_messages.Count < count)
            _messages.Add(new MessageOptions());
        _messages.RemoveRange(count, _messages.Count - count);
    }

    void Update()
    {
        float left = speed * tween.timeScale * Time.deltaTime;
        while (next >= 0 && next < pathContainer.waypoints.Length)
        {
            Vector3 target = pathContainer.waypoints[next].position + sizeToAdd;
            if (orientToPath)
                transform.LookAt(target);
            float distance = Vector3.Distance(transform.position, target);
            if (distance > left)
            {
                transform.position += (target - transform.position) * (left / distance);
                return;
            }
            transform.position = target;
            left -= distance;
            SendMessages(_messages[next++]);
        }
    }

    void SendMessages(MessageOptions options)
    {
        for (int i = 0; i < options.message.Count; i++)
            if (!string.IsNullOrEmpty(options.message[i]))
                gameObject.SendMessage(options.message[i], options.type[i] == MessageOptions.ValueType.Object ? options.obj[i] : null, SendMessageOptions.DontRequireReceiver);
    }
}
