/*
 * Declares an empty abstract field base that adds nothing to aClsField.
 */
namespace telvedor
{
    public abstract class aClsFieldMk6 : aClsField
    {

    }

}
