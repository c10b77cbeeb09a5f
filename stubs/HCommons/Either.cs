// Stand-in for HCommons' Either monad: a value that is either a TLeft or a TRight.
using System;

namespace HCommons.Monads
{
    public readonly struct Either<TLeft, TRight>
    {
        private readonly TLeft left;
        private readonly TRight right;
        private readonly bool isRight;

        private Either(TLeft left, TRight right, bool isRight)
        {
            this.left = left;
            this.right = right;
            this.isRight = isRight;
        }

        public static Either<TLeft, TRight> FromRight(TRight value) => new(default, value, true);

        public static implicit operator Either<TLeft, TRight>(TLeft value) => new(value, default, false);

        public TResult Match<TResult>(Func<TLeft, TResult> onLeft, Func<TRight, TResult> onRight) =>
            isRight ? onRight(right) : onLeft(left);

        public void Switch(Action<TLeft> onLeft, Action<TRight> onRight)
        {
            if (isRight)
            {
                onRight(right);
            }
            else
            {
                onLeft(left);
            }
        }
    }
}
