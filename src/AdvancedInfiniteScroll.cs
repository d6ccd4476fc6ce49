/*
 * Scrolls one or more parallax background layers leftward without end by moving their sprite
 * segments and recycling any that pass the camera's left edge to the right end of their row. Start
 * caches the camera's half width, sets the starting speed and lays out each layer's segments side
 * by side. Every Update first derives one shared scroll speed, which can rise with elapsed time up
 * to a cap. It then moves each layer by that speed times the layer's own factor and recycles
 * segments. Other scripts read or change the speed through the public methods at the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdvancedInfiniteScroll : MonoBehaviour
{
    [System.Serializable]
    public class BackgroundLayer
    {
        public Transform[] segments;
        public float segmentWidth;
        public float scrollFactor = 1f;
    }

    [Header("基础设置")]
    public float baseScrollSpeed = 5f;
    
    [Header("加速设置")]
    [SerializeField] private float acceleration = 0.1f; // 加速度
    [SerializeField] private float maxScrollSpeed = 20f; // 最大滚动速度
    [SerializeField] private bool enableAcceleration = true; // 是否启用加速
    
    // 当前滚动速度
    private float currentScrollSpeed;
    private float gameStartTime; // 游戏开始时间

    [Header("背景层")]
    public List<BackgroundLayer> backgroundLayers = new List<BackgroundLayer>();

    private Camera mainCamera;
    private float cameraHalfWidth;

    void Start()
    {
        mainCamera = Camera.main;
        // Half the visible world width of an orthographic camera, computed only once here, so
        // later changes to the camera's size or aspect are not picked up.
        cameraHalfWidth = mainCamera.orthographicSize * mainCamera.aspect;
        currentScrollSpeed = baseScrollSpeed; // 初始化当前速度
        gameStartTime = Time.time; // 记录游戏开始时间
        
        InitializeLayers();
    }

    void InitializeLayers()
    {
        foreach (var layer in backgroundLayers)
        {
            if (layer.segments.Length < 2)
            {
                Debug.LogWarning("需要至少两个图片段");
                continue;
            }

            // 计算每段的宽度（假设所有段落宽度相同）
            SpriteRenderer renderer = layer.segments[0].GetComponent<SpriteRenderer>();
            if (renderer != null)
            {
                // The width comes from the first segment's rendered bounds and is used for every
                // segment; without a SpriteRenderer the value set in the Inspector stays.
                layer.segmentWidth = renderer.bounds.size.x;
            }

            // 初始排列段落
            ArrangeSegmentsInLayer(layer);
        }
    }

    void Update()
    {
        // 计算当前滚动速度（只在update中计算，避免重复计算）
        if (enableAcceleration)
        {
            float gameTime = Time.time - gameStartTime;//已经运行了的时间
            // Speed grows linearly with time since start or since the last ResetAcceleration; e.g.
            // base 5 and acceleration 0.1 give 11 after 60 seconds and reach the cap of 20 at 150
            // seconds, while a cap of zero or less turns the limit off.
            currentScrollSpeed = baseScrollSpeed + (acceleration * gameTime);
            
            // 限制最大速度
            if (maxScrollSpeed > 0 && currentScrollSpeed > maxScrollSpeed)
            {
                currentScrollSpeed = maxScrollSpeed;
            }
        }
        else
        {
            currentScrollSpeed = baseScrollSpeed;
        }

        foreach (var layer in backgroundLayers)
        {
            UpdateLayer(layer);
        }
    }

    void UpdateLayer(BackgroundLayer layer)
    {
        if (layer.segments.Length < 2) return;

        // 计算移动量
        float movement = currentScrollSpeed * layer.scrollFactor * Time.deltaTime;

        // 移动所有段落
        foreach (Transform segment in layer.segments)
        {
            segment.position += Vector3.left * movement;
        }

        // 检查是否需要循环
        CheckAndRepositionLayer(layer);
    }

    void ArrangeSegmentsInLayer(BackgroundLayer layer)
    {
        for (int i = 0; i < layer.segments.Length; i++)
        {
            if (i == 0) continue;

            Vector3 prevPos = layer.segments[i - 1].position;
            layer.segments[i].position = new Vector3(
                prevPos.x + layer.segmentWidth,
                prevPos.y,
                prevPos.z
            );
        }
    }

    void CheckAndRepositionLayer(BackgroundLayer layer)
    {
        float cameraLeftEdge = mainCamera.transform.position.x - cameraHalfWidth;
        // Off-screen segments are collected first and moved after the scan, so moving one does not
        // change which others qualify this frame.
        List<Transform> segmentsToReposition = new List<Transform>();

        // 找出所有离开屏幕的段落
        foreach (Transform segment in layer.segments)
        {
            // Treats the position as the segment's centre, so a segment is recycled once its right
            // edge is left of the camera; e.g. width 10 with the left edge at 0 selects a segment
            // at x -6, because -6 + 5 = -1.
            if (segment.position.x + (layer.segmentWidth / 2) < cameraLeftEdge)
            {
                segmentsToReposition.Add(segment);
            }
        }

        // 重新安置离开的段落
        foreach (Transform segment in segmentsToReposition)
        {
            // 找到最右侧的段落
            Transform rightmostSegment = GetRightmostSegment(layer.segments);
            
            // 将离开的段落放到最右侧
            segment.position = new Vector3(
                rightmostSegment.position.x + layer.segmentWidth,
                segment.position.y,
                segment.position.z
            );
        }
    }

    /// <summary>
    /// Linear scan for the largest x, repeated for each recycled segment so that several leaving in
    /// one frame are chained rather than stacked; in the example, neighbours at 4 and 14 place the
    /// recycled one at 24.
    /// </summary>
    Transform GetRightmostSegment(Transform[] segments)
    {
        Transform rightmost = segments[0];
        foreach (Transform segment in segments)
        {
            if (segment.position.x > rightmost.position.x)
            {
                rightmost = segment;
            }
        }
        return rightmost;
    }

    // 暴露滚动速度给其他脚本查询
    public float GetCurrentScrollSpeed()
    {
        return currentScrollSpeed;
    }

    // 提供调整速度的方法
    public void SetScrollSpeed(float newSpeed)
    {
        // While acceleration is on, the next Update recomputes the speed as the new base plus
        // acceleration times elapsed time, so the current value set here lasts only until then.
        baseScrollSpeed = newSpeed;
        currentScrollSpeed = newSpeed;
    }

    public void IncreaseScrollSpeed(float increment)
    {
        baseScrollSpeed += increment;
        currentScrollSpeed += increment;
    }
    
    // 重置加速状态
    public void ResetAcceleration()
    {
        currentScrollSpeed = baseScrollSpeed;
        gameStartTime = Time.time;
    }
}
