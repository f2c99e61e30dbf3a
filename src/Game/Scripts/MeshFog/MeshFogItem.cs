using UnityEngine;

// One fog piece of a MeshFogControl: born on the emitter's shape, it flies off in the emitter's direction and
// changes size, turn and colour over its lifetime as the control sets; then it hides until it is used again.
public class MeshFogItem
{
    public GameObject obj;
    public GameObject renderObj;
    public bool isUsed;
    private MeshFogControl control;
    private float life;
    private float randomSize;
    private float rotateSpeed;
    private Vector3 direction;
    private Color[] color = new Color[1];

    public void Start(MeshFogControl control)
    {
        this.control = control;
        isUsed = true;
        life = 0;
        Vector3 p = EmitPoint();
        obj.transform.position = control.cachedTransform.TransformPoint(p);
        direction = control.cachedTransform.TransformDirection(EmitDirection(p)).normalized;
        if (direction != Vector3.zero)
        {
            obj.transform.rotation = Quaternion.LookRotation(direction);
        }
        randomSize = Random.Range(control.randomSize0, control.randomSize1);
        rotateSpeed = control.isDirectionAxisStartRotate ? Random.Range(control.rotationMinSpeed, control.rotationMaxSpeed) : 0;
        Update(0);
    }

    public void Update(float dTime)
    {
        life += dTime;
        if (life >= control.liftTime)
        {
            isUsed = false;
            obj.transform.localPosition = new Vector3(0, 10000, 0);
            obj.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
            return;
        }
        float k = life / control.liftTime;
        obj.transform.position += direction * (control.startSpeed * Eval(control.speedCurve, k) * dTime);
        obj.transform.Rotate(0, 0, rotateSpeed * dTime);
        obj.transform.localScale = Size(k);
        if (control.colorOverLiftTime && renderObj != null)
        {
            color[0] = control.gradient.Evaluate(k);
            control.baker.ChangeMeshColor(renderObj, color);
        }
    }

    // A curve left without keys changes nothing.
    private static float Eval(AnimationCurve curve, float k)
    {
        return curve != null && curve.length > 0 ? curve.Evaluate(k) : 1f;
    }

    private Vector3 Size(float k)
    {
        float s = control.constantSize;
        if (control.sizeType == CValueType.Curve)
        {
            return Vector3.Scale(control.sizeV3, new Vector3(Eval(control.sizeXCurve, k), Eval(control.sizeYCurve, k), Eval(control.sizeZCurve, k)));
        }
        if (control.sizeType == CValueType.RandomBetweenTwoValue)
        {
            s = randomSize;
        }
        return Vector3.one * (s * Eval(control.sizeCurve, k));
    }

    private Vector3 EmitPoint()
    {
        float k = Slot();
        switch (control.shap)
        {
            case MeshEmiterFogShape.Line:
                if (control.isLineCurve)
                {
                    k = control.lineCurve.Evaluate(k);
                }
                return Vector3.Lerp(control.linePosition1, control.linePosition2, k);
            case MeshEmiterFogShape.Box:
                return control.rectCenter + control.rectLeft * Random.Range(-1f, 1f) + control.rectTop * Random.Range(-1f, 1f) + control.rectFront * Random.Range(-1f, 1f);
            case MeshEmiterFogShape.MultiPoint:
                int n = control.points.Count;
                if (n > 0)
                {
                    return control.points[Mathf.Min((int)(k * n), n - 1)];
                }
                break;
        }
        return control.pointPosition;
    }

    // A place along the shape (0..1); with isNotCollapse, one of the control's blocks that no piece took in the
    // last eachCollapseTime seconds, so that pieces born close in time do not overlap.
    private float Slot()
    {
        if (!control.isNotCollapse || control.unUsedBlock.Count == 0)
        {
            return Random.value;
        }
        int i = Random.Range(0, control.unUsedBlock.Count);
        Vector3 block = control.unUsedBlock[i];
        control.unUsedBlock.RemoveAt(i);
        block.z = control.eachCollapseTime;
        control.usedBlock.Add(block);
        return block.x;
    }

    private Vector3 EmitDirection(Vector3 p)
    {
        switch (control.emiterDirection)
        {
            case EmiterDirection.Circle:
                return p - control.emitDirCircleCenter;
            case EmiterDirection.ContantDir:
                return control.emitDirConstantDir;
        }
        return new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
    }
}
